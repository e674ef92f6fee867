// Stand-in for the engine (UnityEngine): legacy Animation whose clips play for their length in simulated time (nothing is animated).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	#region Enums

	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Clamp = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8,
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4,
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2,
	}

	public enum AnimationCullingType
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1,
		BasedOnClipBounds = 2,
		BasedOnUserBounds = 3,
	}

	#endregion

	public sealed class AnimationClip : Object
	{
		public AnimationClip()
		{
		}

		// settable here so the host can give its clips a length
		public float length { get; set; } = 1f;
		public float frameRate { get; set; } = 30f;
		public WrapMode wrapMode { get; set; }
		public bool legacy { get; set; } = true;
	}

	public sealed class AnimationState
	{
		private Animation mOwner;
		private WrapMode mWrapMode;

		internal AnimationState(Animation pOwner, string pName, AnimationClip pClip)
		{
			mOwner = pOwner;
			name = pName;
			clip = pClip;
			speed = 1f;
			weight = 1f;
		}

		public string name { get; set; }
		public AnimationClip clip { get; internal set; }
		public bool enabled { get; set; }
		public float time { get; set; }
		public float speed { get; set; }
		public float weight { get; set; }
		public int layer { get; set; }
		public float length { get { return clip != null ? clip.length : 0f; } }

		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}

		public WrapMode wrapMode
		{
			get
			{
				if (mWrapMode != WrapMode.Default) return mWrapMode;
				if (clip != null && clip.wrapMode != WrapMode.Default) return clip.wrapMode;
				return mOwner.wrapMode;
			}
			set { mWrapMode = value; }
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		[SerializeField] private AnimationClip mClip;
		[SerializeField] private bool mPlayAutomatically = true;
		[SerializeField] private WrapMode mWrapMode = WrapMode.Default;
		[SerializeField] private AnimationCullingType mCullingType = AnimationCullingType.BasedOnRenderers;
		[SerializeField] private List<AnimationClip> mClips = new List<AnimationClip>();
		[SerializeField] private List<string> mClipNames = new List<string>();

		private List<AnimationState> mStates;
		private List<string> mQueue = new List<string>();

		#region Settings

		public AnimationClip clip
		{
			get { return mClip; }
			set { mClip = value; }
		}

		public bool playAutomatically { get { return mPlayAutomatically; } set { mPlayAutomatically = value; } }
		public WrapMode wrapMode { get { return mWrapMode; } set { mWrapMode = value; } }
		public AnimationCullingType cullingType { get { return mCullingType; } set { mCullingType = value; } }
		public bool animatePhysics { get; set; }

		#endregion

		#region Clips

		public AnimationState this[string name]
		{
			get { return FindState(name); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState state = FindState(newName);
			if (state != null)
			{
				state.clip = clip;
				mClips[mClipNames.IndexOf(newName)] = clip;
				return;
			}
			mClips.Add(clip);
			mClipNames.Add(newName);
			States.Add(new AnimationState(this, newName, clip));
		}

		public void RemoveClip(string clipName)
		{
			int index = mClipNames.IndexOf(clipName);
			if (index < 0) return;
			mClips.RemoveAt(index);
			mClipNames.RemoveAt(index);
			States.RemoveAt(index);
		}

		public void RemoveClip(AnimationClip clip)
		{
			for (int i = mClips.Count - 1; i >= 0; --i)
			{
				if (mClips[i] == clip) RemoveClip(mClipNames[i]);
			}
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state = FindState(name);
			return state != null ? state.clip : null;
		}

		public int GetClipCount()
		{
			return mClips.Count;
		}

		public IEnumerator GetEnumerator()
		{
			return new List<AnimationState>(States).GetEnumerator();
		}

		#endregion

		#region Playing

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState state in States)
				{
					if (state.enabled) return true;
				}
				return false;
			}
		}

		public bool IsPlaying(string name)
		{
			AnimationState state = FindState(name);
			return state != null && state.enabled;
		}

		public bool Play()
		{
			return Play(PlayMode.StopSameLayer);
		}

		public bool Play(PlayMode mode)
		{
			if (mClip == null) return false;
			if (FindState(mClip.name) == null) AddClip(mClip, mClip.name);
			return Play(mClip.name, mode);
		}

		public bool Play(string animation)
		{
			return Play(animation, PlayMode.StopSameLayer);
		}

		public bool Play(string animation, PlayMode mode)
		{
			// an inactive object's animation does not play
			if (!mEngineLive) return false;
			AnimationState state = FindState(animation);
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState other in States)
			{
				if (other == state || (mode == PlayMode.StopSameLayer && other.layer != state.layer)) continue;
				other.enabled = false;
				other.time = 0f;
			}
			if (!state.enabled) state.time = 0f;
			state.enabled = true;
			return true;
		}

		public void CrossFade(string animation)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength)
		{
			Play(animation);
		}

		public void CrossFade(string animation, float fadeLength, PlayMode mode)
		{
			Play(animation, mode);
		}

		public void Blend(string animation)
		{
			Blend(animation, 1f, 0.3f);
		}

		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			AnimationState state = FindState(animation);
			if (state == null) return;
			if (!state.enabled) state.time = 0f;
			state.enabled = true;
			state.weight = targetWeight;
		}

		public AnimationState PlayQueued(string animation)
		{
			return PlayQueued(animation, QueueMode.CompleteOthers);
		}

		public AnimationState PlayQueued(string animation, QueueMode queue)
		{
			AnimationState state = FindState(animation);
			if (state == null) return null;
			if (queue == QueueMode.PlayNow || !isPlaying) Play(animation);
			else mQueue.Add(animation);
			return state;
		}

		public AnimationState CrossFadeQueued(string animation)
		{
			return PlayQueued(animation);
		}

		public void Stop()
		{
			mQueue.Clear();
			foreach (AnimationState state in States)
			{
				state.enabled = false;
				state.time = 0f;
			}
		}

		public void Stop(string name)
		{
			AnimationState state = FindState(name);
			if (state == null) return;
			state.enabled = false;
			state.time = 0f;
		}

		public void Rewind()
		{
			foreach (AnimationState state in States) state.time = 0f;
		}

		public void Rewind(string name)
		{
			AnimationState state = FindState(name);
			if (state != null) state.time = 0f;
		}

		public void Sample()
		{
		}

		#endregion

		#region Engine hooks

		internal override bool EngineTicks { get { return true; } }

		internal override void EngineEnable()
		{
			if (mPlayAutomatically && mClip != null) Play();
		}

		internal override void EngineDisable()
		{
			Stop();
		}

		internal override void EngineTick(float pDeltaTime)
		{
			foreach (AnimationState state in States)
			{
				if (!state.enabled) continue;
				state.time += pDeltaTime * state.speed;
				WrapMode wrap = state.wrapMode;
				if (wrap == WrapMode.Loop || wrap == WrapMode.PingPong || wrap == WrapMode.ClampForever) continue;
				if (state.time >= state.length || state.time < 0f)
				{
					state.enabled = false;
					state.time = 0f;
				}
			}
			if (mQueue.Count > 0 && !isPlaying)
			{
				string next = mQueue[0];
				mQueue.RemoveAt(0);
				Play(next);
			}
		}

		#endregion

		private List<AnimationState> States
		{
			get
			{
				if (mStates == null)
				{
					mStates = new List<AnimationState>();
					for (int i = 0; i < mClips.Count; ++i) mStates.Add(new AnimationState(this, mClipNames[i], mClips[i]));
				}
				return mStates;
			}
		}

		private AnimationState FindState(string pName)
		{
			foreach (AnimationState state in States)
			{
				if (state.name == pName) return state;
			}
			return null;
		}
	}
}
