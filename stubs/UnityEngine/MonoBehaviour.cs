// Stand-in for the engine (UnityEngine): MonoBehaviour with its coroutines and Invoke timers, and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool mEngineStarted;
		internal MessageTable mEngineMessages;
		internal Action mEngineUpdate;
		internal Action mEngineLateUpdate;
		internal List<Coroutine> mEngineCoroutines = new List<Coroutine>();

		public MonoBehaviour()
		{
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}

		#region Coroutines

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return StartCoroutineNamed(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo method = MessageTable.FindMethod(GetType(), methodName, value != null);
			if (method == null || !typeof(IEnumerator).IsAssignableFrom(method.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = method.GetParameters().Length == 0 ? null : new object[] { value };
			IEnumerator routine = (IEnumerator)MessageTable.Invoke(method, this, args);
			if (routine == null) return null;
			return StartCoroutineNamed(routine, methodName);
		}

		public Coroutine StartCoroutine_Auto(IEnumerator routine)
		{
			return StartCoroutine(routine);
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in mEngineCoroutines.ToArray())
			{
				if (c.mMethodName == methodName) EngineHost.StopCoroutine(c);
			}
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in mEngineCoroutines.ToArray())
			{
				if (ReferenceEquals(c.mRoutine, routine)) EngineHost.StopCoroutine(c);
			}
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && ReferenceEquals(routine.mOwner, this)) EngineHost.StopCoroutine(routine);
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in mEngineCoroutines.ToArray()) EngineHost.StopCoroutine(c);
		}

		private Coroutine StartCoroutineNamed(IEnumerator pRoutine, string pMethodName)
		{
			if (pRoutine == null) return null;
			if (mEngineDestroyed || gameObject.mIsAsset || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, pRoutine, pMethodName);
			mEngineCoroutines.Add(coroutine);
			EngineHost.AdvanceCoroutine(coroutine);
			return coroutine;
		}

		#endregion

		#region Invoke

		public void Invoke(string methodName, float time)
		{
			EngineHost.AddInvoke(this, methodName, time, -1f);
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			EngineHost.AddInvoke(this, methodName, time, repeatRate);
		}

		public void CancelInvoke()
		{
			EngineHost.CancelInvokes(this, null);
		}

		public void CancelInvoke(string methodName)
		{
			EngineHost.CancelInvokes(this, methodName);
		}

		public bool IsInvoking()
		{
			return EngineHost.HasInvokes(this, null);
		}

		public bool IsInvoking(string methodName)
		{
			return EngineHost.HasInvokes(this, methodName);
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
			CancelInvoke();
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
		internal string mMethodName;
		internal bool mDone;
		internal Coroutine mWaitingParent;
		internal double mResumeTime;
		internal int mYieldFrame;

		internal Coroutine(MonoBehaviour pOwner, IEnumerator pRoutine, string pMethodName)
		{
			mOwner = pOwner;
			mRoutine = pRoutine;
			mMethodName = pMethodName;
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

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; }
	}

	#endregion
}
