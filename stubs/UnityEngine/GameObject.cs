// Stand-in for the engine (UnityEngine): GameObject, its components, activation, tags, layers, messages and searches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1,
	}

	public sealed class GameObject : Object
	{
		[ThreadStatic]
		internal static GameObject mConstructing;

		private List<Component> mComponents = new List<Component>();
		private Transform mTransform;
		private bool mActiveSelf = true;
		private int mLayer;
		private string mTag = "Untagged";

		internal bool mIsAsset;
		internal bool mKeptOnLoad;
		internal bool mEngineDying;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type type in components) AddComponent(type);
		}

		internal GameObject(string pName, bool pIsAsset)
		{
			this.name = pName;
			mIsAsset = pIsAsset;
			mTransform = (Transform)CreateComponent(typeof(Transform));
			mComponents.Add(mTransform);
			if (!pIsAsset) EngineHost.AddSceneObject(this);
		}

		#region Properties

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return mActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!mActiveSelf) return false;
				Transform parent = mTransform.ParentRaw;
				return parent is null || parent.gameObject.activeInHierarchy;
			}
		}

		public int layer
		{
			get { return mLayer; }
			set { mLayer = value; }
		}

		public string tag
		{
			get { return mTag; }
			set { mTag = value; }
		}

		public bool isStatic { get; set; }

		public bool CompareTag(string tag)
		{
			return mTag == tag;
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf == value || mEngineDestroyed) return;
			bool wasActive = activeInHierarchy;
			mActiveSelf = value;
			if (!mIsAsset && wasActive != activeInHierarchy) EngineHost.RefreshHierarchy(this);
		}

		#endregion

		#region Shortcuts

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		#endregion

		#region Components

		internal List<Component> ComponentList { get { return mComponents; } }

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (mEngineDestroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
			if (componentType == typeof(Transform)) return mTransform;
			foreach (RequireComponent require in componentType.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type required in new Type[] { require.m_Type0, require.m_Type1, require.m_Type2 })
				{
					if (required != null && GetComponent(required) == null) AddComponent(required);
				}
			}
			Component component = CreateComponent(componentType);
			mComponents.Add(component);
			if (!mIsAsset)
			{
				EngineHost.AddSceneComponent(component);
				EngineHost.RefreshComponent(component);
			}
			return component;
		}

		// creates a component for this object without any message
		internal Component CreateComponent(Type pType)
		{
			GameObject previous = mConstructing;
			mConstructing = this;
			try
			{
				Component component = (Component)Activator.CreateInstance(pType, true);
				component.mEngineGameObject = this;
				return component;
			}
			finally
			{
				mConstructing = previous;
			}
		}

		internal void RemoveComponent(Component pComponent)
		{
			mComponents.Remove(pComponent);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in mComponents)
			{
				if (c is T) return (T)(object)c;
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in mComponents)
			{
				if (type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in mComponents)
			{
				if (c.GetType().Name == type) return c;
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in mComponents)
			{
				if (c is T) found.Add((T)(object)c);
			}
			return found.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			return FindComponents(type, false, false).ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] found = GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}

		public Component GetComponentInChildren(Type type)
		{
			List<Component> found = FindComponents(type, true, false);
			return found.Count > 0 ? found[0] : null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> found = FindComponents(typeof(T), true, includeInactive);
			T[] result = new T[found.Count];
			for (int i = 0; i < result.Length; ++i) result[i] = (T)(object)found[i];
			return result;
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return FindComponents(type, true, false).ToArray();
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return FindComponents(type, true, includeInactive).ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = mTransform; !(t is null); t = t.ParentRaw)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = mTransform; !(t is null); t = t.ParentRaw)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				Component found = t.gameObject.GetComponent(type);
				if (!(found is null)) return found;
			}
			return null;
		}

		private List<Component> FindComponents(Type pType, bool pInChildren, bool pIncludeInactive)
		{
			List<Component> found = new List<Component>();
			CollectComponents(pType, pInChildren, pIncludeInactive, found);
			return found;
		}

		private void CollectComponents(Type pType, bool pInChildren, bool pIncludeInactive, List<Component> pFound)
		{
			if (pInChildren && !pIncludeInactive && !activeInHierarchy) return;
			foreach (Component c in mComponents)
			{
				if (pType.IsInstanceOfType(c)) pFound.Add(c);
			}
			if (!pInChildren) return;
			foreach (Transform child in mTransform.ChildList)
			{
				child.gameObject.CollectComponents(pType, true, pIncludeInactive, pFound);
			}
		}

		#endregion

		#region Messages

		public void SendMessage(string methodName)
		{
			MessageTable.Send(this, methodName, false, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, object value)
		{
			MessageTable.Send(this, methodName, true, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			MessageTable.Send(this, methodName, false, null, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			MessageTable.Send(this, methodName, true, value, options);
		}

		public void BroadcastMessage(string methodName)
		{
			BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, object parameter)
		{
			BroadcastMessage(methodName, parameter, SendMessageOptions.RequireReceiver);
		}

		public void BroadcastMessage(string methodName, SendMessageOptions options)
		{
			BroadcastMessage(methodName, null, options);
		}

		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			List<GameObject> targets = new List<GameObject>();
			CollectHierarchy(targets);
			bool received = false;
			foreach (GameObject go in targets)
			{
				received |= MessageTable.Send(go, methodName, true, parameter, SendMessageOptions.DontRequireReceiver);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public void SendMessageUpwards(string methodName)
		{
			SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, object value)
		{
			SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = mTransform; !(t is null); t = t.ParentRaw)
			{
				received |= MessageTable.Send(t.gameObject, methodName, true, value, SendMessageOptions.DontRequireReceiver);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// this object and its descendants, parents first
		internal void CollectHierarchy(List<GameObject> pObjects)
		{
			pObjects.Add(this);
			foreach (Transform child in mTransform.ChildList) child.gameObject.CollectHierarchy(pObjects);
		}

		#endregion

		#region Searches

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool fromRoot = name.StartsWith("/");
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject go in EngineHost.ActiveSceneObjects())
			{
				if (MatchesPath(go, parts, fromRoot)) return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			return FindGameObjectWithTag(tag);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineHost.ActiveSceneObjects())
			{
				if (go.mTag == tag) return go;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject go in EngineHost.ActiveSceneObjects())
			{
				if (go.mTag == tag) found.Add(go);
			}
			return found.ToArray();
		}

		private static bool MatchesPath(GameObject pObject, string[] pParts, bool pFromRoot)
		{
			Transform t = pObject.mTransform;
			for (int i = pParts.Length - 1; i >= 0; --i)
			{
				if (t is null || t.gameObject.name != pParts[i]) return false;
				t = t.ParentRaw;
			}
			return !pFromRoot || t is null;
		}

		#endregion

		#region Engine internals

		internal void SetActiveRaw(bool pActive)
		{
			mActiveSelf = pActive;
		}

		#endregion
	}
}
