// Stand-in for the engine (UnityEngine): MonoBehaviour with its coroutines, and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool mEngineStarted;
		internal MessageTable mEngineMessages;
		internal Action mEngineUpdate;
		internal Action mEngineLateUpdate;
		internal List<Coroutine> mEngineCoroutines = new List<Coroutine>();

		#region Coroutines

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine(this, routine);
			mEngineCoroutines.Add(coroutine);
			EngineHost.AdvanceCoroutine(coroutine);
			return coroutine;
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in mEngineCoroutines.ToArray()) EngineHost.StopCoroutine(c);
		}

		#endregion

		#region Engine hooks

		internal override void EngineAwake()
		{
			MessageTable.Call(this, Messages.Awake);
		}

		internal override void EngineEnable()
		{
			MessageTable.Call(this, Messages.OnEnable);
		}

		internal override void EngineDisable()
		{
			MessageTable.Call(this, Messages.OnDisable);
		}

		internal override void EngineDestroy()
		{
			StopAllCoroutines();
			if (mEngineAwoken) MessageTable.Call(this, Messages.OnDestroy);
		}

		#endregion
	}

	#region Yield instructions

	public class YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour mOwner;
		internal IEnumerator mRoutine;
		internal bool mDone;
		internal Coroutine mWaitingParent;
		internal double mResumeTime;
		internal int mYieldFrame;

		internal Coroutine(MonoBehaviour pOwner, IEnumerator pRoutine)
		{
			mOwner = pOwner;
			mRoutine = pRoutine;
		}
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float mSeconds;

		public WaitForSeconds(float seconds)
		{
			mSeconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		/// <summary>
		/// isDone is fixed at true in this stub, unlike Unity, where it stays false until the
		/// operation has finished.
		/// </summary>
		public bool isDone { get { return true; } }
	}

	#endregion
}
