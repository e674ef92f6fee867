// Stand-in for the engine (UnityEngine): legacy Animation whose clips play for their length in simulated time (nothing is animated).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimationCullingType
	{
		AlwaysAnimate = 0,
	}

	public sealed class AnimationClip : Object
	{
		// settable here so the host can give its clips a length
		public float length { get; set; } = 1f;
	}

	public sealed class AnimationState
	{
		internal AnimationState(string pName, AnimationClip pClip)
		{
			name = pName;
			clip = pClip;
			speed = 1f;
		}

		/// <summary>
		/// name, clip, enabled and time are internal here, so game scripts cannot read or set them,
		/// while Unity's AnimationState exposes them publicly.
		/// </summary>
		internal string name { get; private set; }
		internal AnimationClip clip { get; private set; }
		internal bool enabled { get; set; }
		internal float time { get; set; }
		public float speed { get; set; }
	}

	public sealed class Animation : Behaviour
	{
		[SerializeField] private List<AnimationClip> mClips = new List<AnimationClip>();
		[SerializeField] private List<string> mClipNames = new List<string>();

		private List<AnimationState> mStates;

		public AnimationCullingType cullingType { get; set; }

		#region Clips

		public AnimationState this[string name]
		{
			get { return FindState(name); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			mClips.Add(clip);
			mClipNames.Add(newName);
			States.Add(new AnimationState(newName, clip));
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state = FindState(name);
			return state != null ? state.clip : null;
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

		public bool Play(string animation)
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
				if (other == state) continue;
				other.enabled = false;
				other.time = 0f;
			}
			if (!state.enabled) state.time = 0f;
			state.enabled = true;
			return true;
		}

		public void Stop()
		{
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

		#endregion

		#region Engine hooks

		internal override bool EngineTicks { get { return true; } }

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
				// Every clip plays once, then stops and rewinds, as with Unity's default wrap
				// mode; a looping wrap mode, which Unity would honour, does not exist here.
				if (state.time >= state.clip.length)
				{
					state.enabled = false;
					state.time = 0f;
				}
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
					for (int i = 0; i < mClips.Count; ++i) mStates.Add(new AnimationState(mClipNames[i], mClips[i]));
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
