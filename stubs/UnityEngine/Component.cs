// Stand-in for the engine (UnityEngine): Component and Behaviour, the parts attached to a GameObject.
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject mEngineGameObject;

		// engine bookkeeping: Awake sent, enabled and active (OnEnable sent), being destroyed
		internal bool mEngineAwoken;
		internal bool mEngineLive;
		internal bool mEngineDying;

		#region Properties

		public GameObject gameObject { get { return mEngineGameObject; } }
		public Transform transform { get { return mEngineGameObject.transform; } }
		public AudioSource audio { get { return mEngineGameObject.GetComponent<AudioSource>(); } }
		public Animation animation { get { return mEngineGameObject.GetComponent<Animation>(); } }
		public Collider collider { get { return mEngineGameObject.GetComponent<Collider>(); } }

		public override string name
		{
			get { return mEngineGameObject.name; }
			set { mEngineGameObject.name = value; }
		}

		public string tag
		{
			set { mEngineGameObject.tag = value; }
		}

		#endregion

		#region Components

		public T GetComponent<T>() { return mEngineGameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return mEngineGameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return mEngineGameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return mEngineGameObject.GetComponentsInChildren<T>(includeInactive); }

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
		[SerializeField] private bool mEnabled = true;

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

		internal override bool EngineEnabled { get { return mEnabled; } }
	}
}
