// Stand-in for the tween library (iTween): MoveTo / RotateTo run by an iTween component on the object, stepped each frame.
using UnityEngine;
using System.Collections;

public class iTween : MonoBehaviour
{
	/// <summary>
	/// After linear, each curve comes as In, Out, InOut.
	/// </summary>
	public enum EaseType
	{
		linear,
		easeInQuad,
		easeOutQuad,
		easeInOutQuad,
		easeInCubic,
		easeOutCubic,
		easeInOutCubic,
		easeInQuart,
		easeOutQuart,
		easeInOutQuart,
		easeInQuint,
		easeOutQuint,
		easeInOutQuint,
		easeInSine,
		easeOutSine,
		easeInOutSine,
		easeInExpo,
		easeOutExpo,
		easeInOutExpo,
		easeInCirc,
		easeOutCirc,
		easeInOutCirc,
		easeInBack,
		easeOutBack,
		easeInOutBack,
		easeInBounce,
		easeOutBounce,
		easeInOutBounce,
	}

	private enum TweenType
	{
		Move,
		Rotate,
	}

	private const float DefaultTime = 1f;
	private const EaseType DefaultEaseType = EaseType.easeOutExpo;

	#region Tween state

	private TweenType mType;
	private Hashtable mArgs;
	private bool mIsLocal;
	private float mDelay;
	private float mDuration;
	private EaseType mEaseType;
	private bool mStarted;
	private bool mPaused;
	private bool mFinished;
	private float mElapsed;

	// Move: the points passed through and the distance from the first point to each.
	private Vector3[] mPoints;
	private float[] mDistances;

	// Rotate: euler angles at the start and the turn of each axis.
	private Vector3 mFromAngles;
	private Vector3 mTurnAngles;

	#endregion

	#region Static calls

	public static Hashtable Hash(params object[] pArgs)
	{
		Hashtable args = new Hashtable(pArgs.Length / 2);
		for (int i = 0; i + 1 < pArgs.Length; i += 2)
		{
			args[pArgs[i]] = pArgs[i + 1];
		}
		return args;
	}

	public static void MoveTo(GameObject pTarget, Hashtable pArgs)
	{
		Launch(pTarget, TweenType.Move, pArgs);
	}

	public static void RotateTo(GameObject pTarget, Hashtable pArgs)
	{
		Launch(pTarget, TweenType.Rotate, pArgs);
	}

	public static void Stop(GameObject pTarget)
	{
		foreach (iTween tween in pTarget.GetComponents<iTween>())
		{
			tween.mFinished = true;
			Destroy(tween);
		}
	}

	public static void Pause(GameObject pTarget)
	{
		foreach (iTween tween in pTarget.GetComponents<iTween>()) tween.mPaused = true;
	}

	public static void Resume(GameObject pTarget)
	{
		foreach (iTween tween in pTarget.GetComponents<iTween>()) tween.mPaused = false;
	}

	/// <summary>
	/// A new tween replaces the running one of its kind; the same tween asked again keeps running,
	/// so a call repeated every frame goes on from where it is.
	/// </summary>
	private static void Launch(GameObject pTarget, TweenType pType, Hashtable pArgs)
	{
		foreach (iTween running in pTarget.GetComponents<iTween>())
		{
			if (running.mFinished || running.mType != pType) continue;
			if (SameArgs(running.mArgs, pArgs)) return;

			running.mFinished = true;
			Destroy(running);
		}

		iTween tween = pTarget.AddComponent<iTween>();
		tween.mType = pType;
		tween.mArgs = pArgs;
		tween.mIsLocal = pArgs.Contains("islocal") && (bool)pArgs["islocal"];
		tween.mDelay = pArgs.Contains("delay") ? System.Convert.ToSingle(pArgs["delay"]) : 0f;
		tween.mEaseType = pArgs.Contains("easetype") ? (EaseType)pArgs["easetype"] : DefaultEaseType;
	}

	private static bool SameArgs(Hashtable pA, Hashtable pB)
	{
		if (pA.Count != pB.Count) return false;
		foreach (DictionaryEntry entry in pA)
		{
			if (!pB.ContainsKey(entry.Key)) return false;
			object a = entry.Value;
			object b = pB[entry.Key];
			if (a is Vector3[] && b is Vector3[])
			{
				Vector3[] pathA = (Vector3[])a;
				Vector3[] pathB = (Vector3[])b;
				if (pathA.Length != pathB.Length) return false;
				for (int i = 0; i < pathA.Length; i++)
				{
					if (pathA[i] != pathB[i]) return false;
				}
			}
			else if (!object.Equals(a, b))
			{
				return false;
			}
		}
		return true;
	}

	#endregion

	#region Stepping

	void Update()
	{
		if (mFinished || mPaused) return;

		if (mDelay > 0f)
		{
			mDelay -= Time.deltaTime;
			return;
		}

		if (!mStarted)
		{
			mStarted = true;
			if (mType == TweenType.Move) BeginMove();
			else BeginRotate();
		}

		mElapsed += Time.deltaTime;
		float progress = (mDuration > 0f) ? Mathf.Clamp01(mElapsed / mDuration) : 1f;
		float eased = Ease(mEaseType, progress);
		if (mType == TweenType.Move) StepMove(eased);
		else StepRotate(eased);

		if (progress >= 1f) Complete();
	}

	/// <summary>
	/// Takes "time", else the length over "speed", else the default time.
	/// </summary>
	private float DurationFor(float pLength)
	{
		if (mArgs.Contains("time")) return System.Convert.ToSingle(mArgs["time"]);
		if (mArgs.Contains("speed")) return pLength / System.Convert.ToSingle(mArgs["speed"]);
		return DefaultTime;
	}

	private void BeginMove()
	{
		Vector3 from = mIsLocal ? transform.localPosition : transform.position;
		Vector3[] path = mArgs["path"] as Vector3[];
		if (path != null && path.Length > 0)
		{
			// "movetopath" (on by default) goes from where the object is to the path's first node.
			bool moveToPath = !mArgs.Contains("movetopath") || (bool)mArgs["movetopath"];
			if (moveToPath)
			{
				mPoints = new Vector3[path.Length + 1];
				mPoints[0] = from;
				path.CopyTo(mPoints, 1);
			}
			else
			{
				mPoints = (Vector3[])path.Clone();
			}
		}
		else
		{
			mPoints = new Vector3[] { from, mArgs.Contains("position") ? (Vector3)mArgs["position"] : from };
		}

		mDistances = new float[mPoints.Length];
		for (int i = 1; i < mPoints.Length; i++)
		{
			mDistances[i] = mDistances[i - 1] + Vector3.Distance(mPoints[i - 1], mPoints[i]);
		}
		mDuration = DurationFor(mDistances[mDistances.Length - 1]);
	}

	private void BeginRotate()
	{
		mFromAngles = mIsLocal ? transform.localEulerAngles : transform.eulerAngles;
		Vector3 to = mArgs.Contains("rotation") ? (Vector3)mArgs["rotation"] : mFromAngles;
		// Each axis turns the short way round.
		mTurnAngles = new Vector3(Mathf.DeltaAngle(mFromAngles.x, to.x), Mathf.DeltaAngle(mFromAngles.y, to.y), Mathf.DeltaAngle(mFromAngles.z, to.z));
		mDuration = DurationFor(mTurnAngles.magnitude);
	}

	private void StepMove(float pEased)
	{
		float total = mDistances[mDistances.Length - 1];
		float distance = total * pEased;
		Vector3 position = mPoints[mPoints.Length - 1];
		for (int i = 1; i < mPoints.Length; i++)
		{
			if (distance <= mDistances[i] || i == mPoints.Length - 1)
			{
				float segment = mDistances[i] - mDistances[i - 1];
				float t = (segment > 0f) ? (distance - mDistances[i - 1]) / segment : 1f;
				position = mPoints[i - 1] + (mPoints[i] - mPoints[i - 1]) * t;
				break;
			}
		}

		Transform trans = transform;
		Vector3 before = trans.position;
		if (mIsLocal) trans.localPosition = position;
		else trans.position = position;

		object lookTarget = mArgs["looktarget"];
		if (lookTarget is Transform)
		{
			trans.LookAt((Transform)lookTarget);
		}
		else if (lookTarget is Vector3)
		{
			trans.LookAt((Vector3)lookTarget);
		}
		else if (mArgs.Contains("orienttopath") && (bool)mArgs["orienttopath"])
		{
			Vector3 travel = trans.position - before;
			if (travel.sqrMagnitude > 0.000001f) trans.rotation = Quaternion.LookRotation(travel);
		}
	}

	private void StepRotate(float pEased)
	{
		Vector3 angles = mFromAngles + mTurnAngles * pEased;
		if (mIsLocal) transform.localEulerAngles = angles;
		else transform.eulerAngles = angles;
	}

	private void Complete()
	{
		mFinished = true;
		Destroy(this);

		string onComplete = mArgs["oncomplete"] as string;
		if (string.IsNullOrEmpty(onComplete)) return;

		GameObject target = mArgs["oncompletetarget"] as GameObject;
		if (target == null) target = gameObject;
		if (mArgs.Contains("oncompleteparams")) target.SendMessage(onComplete, mArgs["oncompleteparams"]);
		else target.SendMessage(onComplete);
	}

	#endregion

	#region Easing

	private static float Ease(EaseType pType, float pValue)
	{
		if (pType == EaseType.linear) return pValue;

		int curve = ((int)pType - 1) / 3;
		switch (((int)pType - 1) % 3)
		{
			case 0:		return EaseIn(curve, pValue);
			case 1:		return 1f - EaseIn(curve, 1f - pValue);
			default:	return (pValue < 0.5f) ? EaseIn(curve, pValue * 2f) * 0.5f : 1f - EaseIn(curve, (1f - pValue) * 2f) * 0.5f;
		}
	}

	private static float EaseIn(int pCurve, float pValue)
	{
		switch (pCurve)
		{
			case 0:		return pValue * pValue;
			case 1:		return pValue * pValue * pValue;
			case 2:		return pValue * pValue * pValue * pValue;
			case 3:		return pValue * pValue * pValue * pValue * pValue;
			case 4:		return 1f - Mathf.Cos(pValue * Mathf.PI * 0.5f);
			case 5:		return (pValue <= 0f) ? 0f : Mathf.Pow(2f, 10f * (pValue - 1f));
			case 6:		return 1f - Mathf.Sqrt(1f - pValue * pValue);
			case 7:		return pValue * pValue * (2.70158f * pValue - 1.70158f);
			default:	return 1f - BounceOut(1f - pValue);
		}
	}

	private static float BounceOut(float pValue)
	{
		if (pValue < 1f / 2.75f) return 7.5625f * pValue * pValue;
		if (pValue < 2f / 2.75f) { pValue -= 1.5f / 2.75f; return 7.5625f * pValue * pValue + 0.75f; }
		if (pValue < 2.5f / 2.75f) { pValue -= 2.25f / 2.75f; return 7.5625f * pValue * pValue + 0.9375f; }
		pValue -= 2.625f / 2.75f;
		return 7.5625f * pValue * pValue + 0.984375f;
	}

	#endregion
}
