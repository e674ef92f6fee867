// Stand-in for the gesture library's input source (FingerGestures): queues the host's input for the recognizers.
using UnityEngine;
using System.Collections.Generic;

public class FingerGestures : MonoBehaviour
{
	public enum SwipeDirection
	{
		Left,
		Right,
		Up,
		Down,
	}

	internal enum InputKind
	{
		Tap,
		Drag,
		Pinch,
		Swipe,
	}

	internal class QueuedInput
	{
		public InputKind kind;
		public Vector2 position;
		public Vector2 target;
		public int fingerCount = 1;
		public float delta;
		public SwipeDirection direction;
		public float velocity;
	}

	// Frames a drag or pinch moves over: the first is Started, the others Updated; Ended follows.
	internal const int ContinuousSteps = 6;

	private static List<QueuedInput> mQueue = new List<QueuedInput>();

	void Awake()
	{
		// A new input source starts with no input left from an earlier run.
		mQueue.Clear();
	}

	#region Host input

	public static void Tap(Vector2 pPosition)
	{
		mQueue.Add(new QueuedInput { kind = InputKind.Tap, position = pPosition });
	}

	public static void Drag(Vector2 pFrom, Vector2 pTo, int pFingerCount)
	{
		mQueue.Add(new QueuedInput { kind = InputKind.Drag, position = pFrom, target = pTo, fingerCount = pFingerCount });
	}

	public static void Pinch(Vector2 pCenter, float pDelta)
	{
		mQueue.Add(new QueuedInput { kind = InputKind.Pinch, position = pCenter, fingerCount = 2, delta = pDelta });
	}

	public static void Swipe(Vector2 pStart, SwipeDirection pDirection, float pVelocity)
	{
		mQueue.Add(new QueuedInput { kind = InputKind.Swipe, position = pStart, direction = pDirection, velocity = pVelocity });
	}

	#endregion

	/// <summary>
	/// Takes the oldest queued input of the kind, or null.
	/// </summary>
	internal static QueuedInput Take(InputKind pKind, int pFingerCount)
	{
		for (int i = 0; i < mQueue.Count; i++)
		{
			QueuedInput input = mQueue[i];
			if (input.kind == pKind && (pKind != InputKind.Drag || input.fingerCount == pFingerCount))
			{
				mQueue.RemoveAt(i);
				return input;
			}
		}
		return null;
	}
}
