// Stand-in for the engine (UnityEngine): ParticleSystem that only keeps its playing state and settings (no particles are drawn).
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		[SerializeField] private bool mLoop = true;
		[SerializeField] private bool mPlayOnAwake = true;
		[SerializeField] private float mEmissionRate = 10f;
		[SerializeField] private bool mEnableEmission = true;
		[SerializeField] private float mDuration = 5f;
		[SerializeField] private float mStartLifetime = 5f;
		[SerializeField] private float mStartSpeed = 5f;
		[SerializeField] private float mStartSize = 1f;
		[SerializeField] private float mStartDelay;
		[SerializeField] private Color mStartColor = Color.white;
		[SerializeField] private float mPlaybackSpeed = 1f;

		private bool mPlaying;
		private bool mPaused;
		private float mTime;

		#region Settings

		public bool loop { get { return mLoop; } set { mLoop = value; } }
		public bool playOnAwake { get { return mPlayOnAwake; } set { mPlayOnAwake = value; } }
		public float emissionRate { get { return mEmissionRate; } set { mEmissionRate = value; } }
		public bool enableEmission { get { return mEnableEmission; } set { mEnableEmission = value; } }
		public float duration { get { return mDuration; } }
		public float startLifetime { get { return mStartLifetime; } set { mStartLifetime = value; } }
		public float startSpeed { get { return mStartSpeed; } set { mStartSpeed = value; } }
		public float startSize { get { return mStartSize; } set { mStartSize = value; } }
		public float startDelay { get { return mStartDelay; } set { mStartDelay = value; } }
		public Color startColor { get { return mStartColor; } set { mStartColor = value; } }
		public float playbackSpeed { get { return mPlaybackSpeed; } set { mPlaybackSpeed = value; } }
		public float time { get { return mTime; } set { mTime = value; } }
		public int particleCount { get { return 0; } }

		#endregion

		#region Playing

		public bool isPlaying { get { return mPlaying; } }
		public bool isPaused { get { return mPaused; } }
		public bool isStopped { get { return !mPlaying && !mPaused; } }

		public void Play()
		{
			Play(true);
		}

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				if (!system.mPaused) system.mTime = 0f;
				system.mPlaying = true;
				system.mPaused = false;
			}
		}

		public void Stop()
		{
			Stop(true);
		}

		public void Stop(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				system.mPlaying = false;
				system.mPaused = false;
			}
		}

		public void Pause()
		{
			Pause(true);
		}

		public void Pause(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				if (!system.mPlaying) continue;
				system.mPlaying = false;
				system.mPaused = true;
			}
		}

		public void Clear()
		{
			Clear(true);
		}

		public void Clear(bool withChildren)
		{
			foreach (ParticleSystem system in Systems(withChildren)) system.mTime = 0f;
		}

		public void Emit(int count)
		{
		}

		private ParticleSystem[] Systems(bool pWithChildren)
		{
			return pWithChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
		}

		#endregion

		#region Engine hooks

		internal override bool EngineTicks { get { return true; } }

		internal override void EngineEnable()
		{
			if (mPlayOnAwake) Play(false);
		}

		internal override void EngineDisable()
		{
			Stop(false);
		}

		internal override void EngineTick(float pDeltaTime)
		{
			if (!mPlaying) return;
			mTime += pDeltaTime * mPlaybackSpeed;
			if (!mLoop && mTime >= mStartDelay + mDuration + mStartLifetime) mPlaying = false;
		}

		#endregion
	}
}
