// Stand-in for the gesture library's input source (FingerGestures): queues the host's input as gestures for the recognizers.
using UnityEngine;
using System.Collections.Generic;

public class FingerGestures : MonoBehaviour
{
	public enum SwipeDirection
	{
		Left,
		Right,
	}

	// Frames a drag or pinch moves over: the first is Started, the others Updated; Ended follows.
	private const int ContinuousSteps = 6;

	// Each queued input: the finger count its recognizer requires and the gestures it raises, one a frame.
	private static List<KeyValuePair<int, object[]>> mQueue = new List<KeyValuePair<int, object[]>>();

	void Awake()
	{
		// A new input source starts with no input left from an earlier run.
		mQueue.Clear();
	}

	#region Host input

	public static void Tap(Vector2 pPosition)
	{
		TapGesture gesture = new TapGesture();
		gesture.Position = pPosition;
		Queue(1, gesture);
	}

	public static void Drag(Vector2 pFrom, Vector2 pTo, int pFingerCount)
	{
		DragGesture[] gestures = new DragGesture[ContinuousSteps + 1];
		Vector2 position = pFrom;
		for (int i = 0; i < gestures.Length; i++)
		{
			gestures[i] = new DragGesture();
			gestures[i].Phase = PhaseAt(i);
			gestures[i].Position = (i < ContinuousSteps) ? Vector2.Lerp(pFrom, pTo, (float)(i + 1) / ContinuousSteps) : position;
			gestures[i].DeltaMove = gestures[i].Position - position;
			position = gestures[i].Position;
		}
		Queue(pFingerCount, gestures);
	}

	public static void Pinch(Vector2 pCenter, float pDelta)
	{
		PinchGesture[] gestures = new PinchGesture[ContinuousSteps + 1];
		for (int i = 0; i < gestures.Length; i++)
		{
			gestures[i] = new PinchGesture();
			gestures[i].Phase = PhaseAt(i);
			gestures[i].Position = pCenter;
			gestures[i].Delta = (i < ContinuousSteps) ? pDelta / ContinuousSteps : 0f;
		}
		Queue(1, gestures);
	}

	public static void Swipe(Vector2 pStart, SwipeDirection pDirection, float pVelocity)
	{
		SwipeGesture gesture = new SwipeGesture();
		gesture.Direction = pDirection;
		gesture.Velocity = pVelocity;
		gesture.StartPosition = pStart;
		Queue(1, gesture);
	}

	#endregion

	private static void Queue(int pFingerCount, params object[] pGestures)
	{
		mQueue.Add(new KeyValuePair<int, object[]>(pFingerCount, pGestures));
	}

	private static ContinuousGesturePhase PhaseAt(int pStep)
	{
		if (pStep == 0) return ContinuousGesturePhase.Started;
		return (pStep < ContinuousSteps) ? ContinuousGesturePhase.Updated : ContinuousGesturePhase.Ended;
	}

	/// <summary>
	/// Takes the gestures of the oldest queued input of the type and finger count, or null.
	/// </summary>
	internal static object[] Take(System.Type pGestureType, int pFingerCount)
	{
		for (int i = 0; i < mQueue.Count; i++)
		{
			object[] gestures = mQueue[i].Value;
			if (mQueue[i].Key == pFingerCount && pGestureType.IsInstanceOfType(gestures[0]))
			{
				mQueue.RemoveAt(i);
				return gestures;
			}
		}
		return null;
	}
}
