// Stand-in for the engine (UnityEngine): Component and Behaviour, the parts attached to a GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject mEngineGameObject;

		// engine bookkeeping: Awake sent, enabled and active (OnEnable sent), being destroyed
		internal bool mEngineAwoken;
		internal bool mEngineLive;
		internal bool mEngineDying;

		public Component()
		{
			mEngineGameObject = GameObject.mConstructing;
		}

		#region Properties

		public GameObject gameObject { get { return mEngineGameObject; } }
		public Transform transform { get { return mEngineGameObject.transform; } }

		public override string name
		{
			get { return mEngineGameObject is null ? base.name : mEngineGameObject.name; }
			set
			{
				if (mEngineGameObject is null) base.name = value;
				else mEngineGameObject.name = value;
			}
		}

		public string tag
		{
			get { return mEngineGameObject.tag; }
			set { mEngineGameObject.tag = value; }
		}

		public bool CompareTag(string tag)
		{
			return mEngineGameObject.CompareTag(tag);
		}

		#endregion

		#region Shortcuts

		public AudioSource audio { get { return mEngineGameObject.GetComponent<AudioSource>(); } }
		public Animation animation { get { return mEngineGameObject.GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return mEngineGameObject.GetComponent<ParticleSystem>(); } }
		public Collider collider { get { return mEngineGameObject.GetComponent<Collider>(); } }
		public Camera camera { get { return mEngineGameObject.GetComponent<Camera>(); } }
		public Renderer renderer { get { return mEngineGameObject.GetComponent<Renderer>(); } }

		#endregion

		#region Components

		public T GetComponent<T>() { return mEngineGameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return mEngineGameObject.GetComponent(type); }
		public Component GetComponent(string type) { return mEngineGameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return mEngineGameObject.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return mEngineGameObject.GetComponents(type); }
		public T GetComponentInChildren<T>() { return mEngineGameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return mEngineGameObject.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type) { return mEngineGameObject.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return mEngineGameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return mEngineGameObject.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return mEngineGameObject.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return mEngineGameObject.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return mEngineGameObject.GetComponentInParent<T>(); }
		public Component GetComponentInParent(Type type) { return mEngineGameObject.GetComponentInParent(type); }

		#endregion

		#region Messages

		public void SendMessage(string methodName) { mEngineGameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { mEngineGameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { mEngineGameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { mEngineGameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName) { mEngineGameObject.BroadcastMessage(methodName); }
		public void BroadcastMessage(string methodName, object parameter) { mEngineGameObject.BroadcastMessage(methodName, parameter); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { mEngineGameObject.BroadcastMessage(methodName, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { mEngineGameObject.BroadcastMessage(methodName, parameter, options); }
		public void SendMessageUpwards(string methodName) { mEngineGameObject.SendMessageUpwards(methodName); }
		public void SendMessageUpwards(string methodName, object value) { mEngineGameObject.SendMessageUpwards(methodName, value); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { mEngineGameObject.SendMessageUpwards(methodName, value, options); }

		#endregion

		#region Engine hooks

		// whether the component counts as enabled (Behaviours and colliders can be switched off)
		internal virtual bool EngineEnabled { get { return true; } }

		// component needs EngineTick each frame while live
		internal virtual bool EngineTicks { get { return false; } }

		internal virtual void EngineAwake()
		{
		}

		internal virtual void EngineEnable()
		{
		}

		internal virtual void EngineDisable()
		{
		}

		internal virtual void EngineDestroy()
		{
		}

		internal virtual void EngineTick(float pDeltaTime)
		{
		}

		#endregion
	}

	public class Behaviour : Component
	{
		[SerializeField]
		private bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value) return;
				mEnabled = value;
				EngineHost.RefreshComponent(this);
			}
		}

		public bool isActiveAndEnabled
		{
			get { return mEnabled && gameObject.activeInHierarchy; }
		}

		internal override bool EngineEnabled { get { return mEnabled; } }
	}
}
