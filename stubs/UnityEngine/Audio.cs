// Stand-in for the engine (UnityEngine): AudioSource playing its clip for the clip's length in simulated time (no sound), AudioClip, AudioListener.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		private float mLength = 1f;

		public AudioClip()
		{
		}

		public float length { get { return mLength; } }
		public int samples { get { return Mathf.RoundToInt(mLength * frequency); } }
		public int frequency { get; private set; } = 44100;
		public int channels { get; private set; } = 1;
		public bool isReadyToPlay { get { return true; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.frequency = frequency > 0 ? frequency : 44100;
			clip.channels = channels;
			clip.mLength = lengthSamples / (float)clip.frequency;
			return clip;
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}

	public sealed class AudioSource : Behaviour
	{
		[SerializeField] private AudioClip mClip;
		[SerializeField] private float mVolume = 1f;
		[SerializeField] private float mPitch = 1f;
		[SerializeField] private bool mLoop;
		[SerializeField] private bool mMute;
		[SerializeField] private bool mPlayOnAwake = true;

		private bool mPlaying;
		private float mTime;
		private List<float> mOneShots = new List<float>();

		#region Settings

		public AudioClip clip { get { return mClip; } set { mClip = value; } }
		public float volume { get { return mVolume; } set { mVolume = Mathf.Clamp01(value); } }
		public float pitch { get { return mPitch; } set { mPitch = value; } }
		public bool loop { get { return mLoop; } set { mLoop = value; } }
		public bool mute { get { return mMute; } set { mMute = value; } }
		public bool playOnAwake { get { return mPlayOnAwake; } set { mPlayOnAwake = value; } }

		public float time
		{
			get { return mTime; }
			set { mTime = value; }
		}

		#endregion

		#region Playing

		public bool isPlaying
		{
			get { return mPlaying || mOneShots.Count > 0; }
		}

		public void Play()
		{
			if (!isActiveAndEnabled)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
			if (mClip == null) return;
			mPlaying = true;
			mTime = 0f;
		}

		public void Play(ulong delay)
		{
			Play();
		}

		public void Stop()
		{
			mPlaying = false;
			mTime = 0f;
			mOneShots.Clear();
		}

		public void Pause()
		{
			mPlaying = false;
			mOneShots.Clear();
		}

		public void PlayOneShot(AudioClip clip)
		{
			PlayOneShot(clip, 1f);
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null || !isActiveAndEnabled) return;
			mOneShots.Add(clip.length);
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
		{
		}

		#endregion

		#region Engine hooks

		internal override bool EngineTicks { get { return true; } }

		internal override void EngineEnable()
		{
			if (mPlayOnAwake && mClip != null) Play();
		}

		internal override void EngineDisable()
		{
			Stop();
		}

		internal override void EngineDestroy()
		{
			Stop();
		}

		internal override void EngineTick(float pDeltaTime)
		{
			for (int i = mOneShots.Count - 1; i >= 0; --i)
			{
				mOneShots[i] -= pDeltaTime;
				if (mOneShots[i] <= 0f) mOneShots.RemoveAt(i);
			}
			if (!mPlaying || mClip == null) return;
			mTime += pDeltaTime * Mathf.Abs(mPitch);
			if (mTime < mClip.length) return;
			if (mLoop) mTime -= mClip.length > 0f ? mClip.length * Mathf.Floor(mTime / mClip.length) : mTime;
			else Stop();
		}

		#endregion
	}
}
