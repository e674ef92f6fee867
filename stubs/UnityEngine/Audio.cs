// Stand-in for the engine (UnityEngine): AudioSource playing its clip for the clip's length in simulated time (no sound), and AudioClip.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		private float mLength = 1f;

		public float length { get { return mLength; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.mLength = lengthSamples / (float)frequency;
			return clip;
		}
	}

	public sealed class AudioSource : Behaviour
	{
		[SerializeField] private AudioClip mClip;
		[SerializeField] private bool mLoop;
		[SerializeField] private bool mMute;

		private bool mPlaying;
		private float mTime;
		private List<float> mOneShots = new List<float>();

		#region Settings

		public AudioClip clip { get { return mClip; } set { mClip = value; } }
		/// <summary>
		/// volume starts at 0 here, while a new Unity AudioSource starts at 1.
		/// </summary>
		public float volume { get; set; }
		public bool loop { get { return mLoop; } set { mLoop = value; } }
		public bool mute { get { return mMute; } set { mMute = value; } }

		#endregion

		#region Playing

		public bool isPlaying
		{
			get { return mPlaying || mOneShots.Count > 0; }
		}

		public void Play()
		{
			if (mClip == null) return;
			mPlaying = true;
			mTime = 0f;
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
			mOneShots.Add(clip.length);
		}

		#endregion

		#region Engine hooks

		internal override bool EngineTicks { get { return true; } }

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
			if (!mPlaying) return;
			mTime += pDeltaTime;
			if (mTime < mClip.length) return;
			if (mLoop) mTime -= mClip.length * Mathf.Floor(mTime / mClip.length);
			else Stop();
		}

		#endregion
	}
}
