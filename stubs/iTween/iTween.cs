// Stand-in for the tween library (iTween): MoveTo / RotateTo run by an iTween component on the object, stepped each frame.
using UnityEngine;
using System.Collections;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInOutSine,
		easeOutExpo,
	}

	private const float DefaultTime = 1f;

	#region Tween state

	private bool mIsRotate;
	private Hashtable mArgs;
	private EaseType mEaseType;
	private bool mStarted;
	private bool mPaused;
	private bool mFinished;
	private float mElapsed;
	private float mDuration;

	// The points passed through (euler angles for a rotation) and the distance from the first point to each.
	private Vector3[] mPoints;
	private float[] mDistances;

	#endregion

	#region Static calls

	public static Hashtable Hash(params object[] pArgs)
	{
		Hashtable args = new Hashtable();
		for (int i = 0; i < pArgs.Length; i += 2)
		{
			args[pArgs[i]] = pArgs[i + 1];
		}
		return args;
	}

	public static void MoveTo(GameObject pTarget, Hashtable pArgs)
	{
		Launch(pTarget, false, pArgs);
	}

	public static void RotateTo(GameObject pTarget, Hashtable pArgs)
	{
		Launch(pTarget, true, pArgs);
	}

	public static void Stop(GameObject pTarget)
	{
		foreach (iTween tween in pTarget.GetComponents<iTween>()) tween.Finish();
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
	private static void Launch(GameObject pTarget, bool pIsRotate, Hashtable pArgs)
	{
		foreach (iTween running in pTarget.GetComponents<iTween>())
		{
			if (running.mFinished || running.mIsRotate != pIsRotate) continue;
			if (SameArgs(running.mArgs, pArgs)) return;
			running.Finish();
		}

		iTween tween = pTarget.AddComponent<iTween>();
		tween.mIsRotate = pIsRotate;
		tween.mArgs = pArgs;
	}

	private static bool SameArgs(Hashtable pA, Hashtable pB)
	{
		if (pA.Count != pB.Count) return false;
		foreach (DictionaryEntry entry in pA)
		{
			if (!pB.ContainsKey(entry.Key) || !object.Equals(entry.Value, pB[entry.Key])) return false;
		}
		return true;
	}

	#endregion

	#region Stepping

	void Update()
	{
		if (mFinished || mPaused) return;

		if (!mStarted)
		{
			mStarted = true;
			Begin();
		}

		mElapsed += Time.deltaTime;
		float progress = (mDuration > 0f) ? Mathf.Clamp01(mElapsed / mDuration) : 1f;
		Step(Ease(mEaseType, progress));

		if (progress >= 1f)
		{
			Finish();
			// Only the message name is used, sent to this object with no argument; the library's
			// oncompletetarget, oncompleteparams and other callbacks are not read.
			string onComplete = mArgs["oncomplete"] as string;
			if (onComplete != null) gameObject.SendMessage(onComplete);
		}
	}

	private void Begin()
	{
		// Keys such as delay and islocal, which the library honours, are never read, so a tween
		// starts on its first Update and works in world space.
		Transform trans = transform;
		if (mIsRotate)
		{
			Vector3 from = trans.eulerAngles;
			Vector3 to = mArgs.Contains("rotation") ? (Vector3)mArgs["rotation"] : from;
			// Each axis turns the short way round.
			mPoints = new Vector3[] { from, from + new Vector3(Mathf.DeltaAngle(from.x, to.x), Mathf.DeltaAngle(from.y, to.y), Mathf.DeltaAngle(from.z, to.z)) };
		}
		else
		{
			mPoints = mArgs["path"] as Vector3[];
			if (mPoints == null) mPoints = new Vector3[] { trans.position, mArgs.Contains("position") ? (Vector3)mArgs["position"] : trans.position };
		}

		mDistances = new float[mPoints.Length];
		// The points are joined by straight segments that Step walks along, where the library's
		// path follows a curve through them.
		for (int i = 1; i < mPoints.Length; i++)
		{
			mDistances[i] = mDistances[i - 1] + Vector3.Distance(mPoints[i - 1], mPoints[i]);
		}

		// "time", else the length over "speed", else the default time.
		if (mArgs.Contains("time")) mDuration = (float)mArgs["time"];
		else if (mArgs.Contains("speed")) mDuration = mDistances[mDistances.Length - 1] / (float)mArgs["speed"];
		else mDuration = DefaultTime;

		mEaseType = mArgs.Contains("easetype") ? (EaseType)mArgs["easetype"] : EaseType.easeOutExpo;
	}

	private void Step(float pEased)
	{
		float distance = mDistances[mDistances.Length - 1] * pEased;
		Vector3 point = mPoints[mPoints.Length - 1];
		for (int i = 1; i < mPoints.Length; i++)
		{
			if (distance <= mDistances[i])
			{
				float segment = mDistances[i] - mDistances[i - 1];
				float t = (segment > 0f) ? (distance - mDistances[i - 1]) / segment : 1f;
				point = mPoints[i - 1] + (mPoints[i] - mPoints[i - 1]) * t;
				break;
			}
		}

		Transform trans = transform;
		if (mIsRotate)
		{
			trans.eulerAngles = point;
			return;
		}

		Vector3 before = trans.position;
		trans.position = point;

		// Only a Transform is honoured; a Vector3 look target, which the library also takes, gives
		// null here and is ignored.
		Transform lookTarget = mArgs["looktarget"] as Transform;
		if (lookTarget != null)
		{
			trans.LookAt(lookTarget);
		}
		else if (mArgs.Contains("orienttopath") && (bool)mArgs["orienttopath"])
		{
			Vector3 travel = trans.position - before;
			if (travel.sqrMagnitude > 0.000001f) trans.rotation = Quaternion.LookRotation(travel);
		}
	}

	private void Finish()
	{
		mFinished = true;
		Destroy(this);
	}

	private static float Ease(EaseType pType, float pValue)
	{
		switch (pType)
		{
			case EaseType.linear:
				return pValue;
			case EaseType.easeInOutSine:
				return (pValue < 0.5f) ? (1f - Mathf.Cos(pValue * Mathf.PI)) * 0.5f : 1f - (1f - Mathf.Cos((1f - pValue) * Mathf.PI)) * 0.5f;
			default:
				float rest = 1f - pValue;
				return (rest <= 0f) ? 1f : 1f - Mathf.Pow(2f, 10f * (rest - 1f));
		}
	}

	#endregion
}
