// Stand-in for the engine (UnityEngine): ParticleSystem that only keeps its playing state (no particles are drawn).
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		// a system that does not loop plays for its duration and particle lifetime, 5 s each
		private const float kPlayTime = 10f;

		[SerializeField] private bool mLoop = true;
		[SerializeField] private bool mPlayOnAwake = true;

		private bool mPlaying;
		private float mTime;

		public bool loop { set { mLoop = value; } }
		public bool playOnAwake { set { mPlayOnAwake = value; } }
		public float emissionRate { get; set; }
		public bool isPlaying { get { return mPlaying; } }

		public void Play()
		{
			foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true)) system.SetPlaying(true);
		}

		public void Stop()
		{
			foreach (ParticleSystem system in GetComponentsInChildren<ParticleSystem>(true)) system.SetPlaying(false);
		}

		private void SetPlaying(bool pPlaying)
		{
			mPlaying = pPlaying;
			mTime = 0f;
		}

		#region Engine hooks

		internal override bool EngineTicks { get { return true; } }

		internal override void EngineEnable()
		{
			SetPlaying(mPlayOnAwake);
		}

		internal override void EngineDisable()
		{
			SetPlaying(false);
		}

		internal override void EngineTick(float pDeltaTime)
		{
			if (!mPlaying) return;
			mTime += pDeltaTime;
			if (!mLoop && mTime >= kPlayTime) mPlaying = false;
		}

		#endregion
	}
}
