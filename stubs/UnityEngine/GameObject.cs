// Stand-in for the engine (UnityEngine): GameObject, its components, activation, tags, layers, messages and searches.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		DontRequireReceiver = 1,
	}

	public sealed class GameObject : Object
	{
		private List<Component> mComponents = new List<Component>();
		private Transform mTransform;
		private bool mActiveSelf = true;
		private int mLayer;
		private string mTag = "Untagged";

		internal bool mIsAsset;
		internal bool mKeptOnLoad;
		internal bool mEngineDying;

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string pName, bool pIsAsset)
		{
			name = pName;
			mIsAsset = pIsAsset;
			mTransform = (Transform)CreateComponent(typeof(Transform));
			mComponents.Add(mTransform);
			if (!pIsAsset) EngineHost.AddSceneObject(this);
		}

		#region Properties

		public Transform transform { get { return mTransform; } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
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
			// No range check is made here, while Unity accepts only layers 0 to 31.
			set { mLayer = value; }
		}

		public string tag
		{
			get { return mTag; }
			// Any string is stored here, while Unity rejects a tag that is not defined in its tag
			// manager.
			set { mTag = value; }
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf == value) return;
			bool wasActive = activeInHierarchy;
			mActiveSelf = value;
			if (wasActive != activeInHierarchy) EngineHost.RefreshHierarchy(this);
		}

		#endregion

		#region Components

		internal List<Component> ComponentList { get { return mComponents; } }

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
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
			Component component = (Component)Activator.CreateInstance(pType, true);
			component.mEngineGameObject = this;
			return component;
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

		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in mComponents)
			{
				if (c is T) found.Add((T)(object)c);
			}
			return found.ToArray();
		}

		public T GetComponentInChildren<T>()
		{
			T[] found = GetComponentsInChildren<T>(false);
			return found.Length > 0 ? found[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			CollectComponents(includeInactive, found);
			return found.ToArray();
		}

		private void CollectComponents<T>(bool pIncludeInactive, List<T> pFound)
		{
			if (!pIncludeInactive && !activeInHierarchy) return;
			foreach (Component c in mComponents)
			{
				if (c is T) pFound.Add((T)(object)c);
			}
			foreach (Transform child in mTransform.ChildList)
			{
				child.gameObject.CollectComponents(pIncludeInactive, pFound);
			}
		}

		#endregion

		#region Messages

		public void SendMessage(string methodName)
		{
			MessageTable.Send(this, methodName, false, null);
		}

		public void SendMessage(string methodName, object value)
		{
			MessageTable.Send(this, methodName, true, value);
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			// The options argument is ignored in this stub, while in Unity DontRequireReceiver
			// stops the error that is otherwise logged when no component has the method.
			SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			SendMessage(methodName, value);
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
			foreach (GameObject go in EngineHost.ActiveSceneObjects())
			{
				// Only an exact name matches here, while Unity's Find also takes a '/'-separated
				// path through the hierarchy.
				if (go.name == name) return go;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in EngineHost.ActiveSceneObjects())
			{
				// A tag that is not defined just finds nothing here, while Unity throws.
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

		#endregion

		#region Engine internals

		internal void SetActiveRaw(bool pActive)
		{
			mActiveSelf = pActive;
		}

		#endregion
	}
}
