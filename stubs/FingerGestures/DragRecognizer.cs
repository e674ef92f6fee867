// Stand-in for the gesture library's drag recognizer (DragRecognizer): plays a queued drag of its finger count over several frames.
using UnityEngine;

public class DragRecognizer : GestureRecognizer<DragGesture>
{
	public int RequiredFingerCount = 1;

	private FingerGestures.QueuedInput mInput;
	private DragGesture mGesture;
	private int mStep;

	void Update()
	{
		if (mInput == null)
		{
			mInput = FingerGestures.Take(FingerGestures.InputKind.Drag, RequiredFingerCount);
			if (mInput == null) return;

			mGesture = new DragGesture();
			mGesture.StartPosition = mInput.position;
			mGesture.Position = mInput.position;
			mStep = 0;
		}

		mStep++;
		if (mStep <= FingerGestures.ContinuousSteps)
		{
			// Started already carries the first part of the move.
			Vector2 position = Vector2.Lerp(mInput.position, mInput.target, (float)mStep / FingerGestures.ContinuousSteps);
			mGesture.DeltaMove = position - mGesture.Position;
			mGesture.Position = position;
			mGesture.Phase = (mStep == 1) ? ContinuousGesturePhase.Started : ContinuousGesturePhase.Updated;
		}
		else
		{
			mGesture.DeltaMove = Vector2.zero;
			mGesture.Phase = ContinuousGesturePhase.Ended;
			mInput = null;
		}
		RaiseGesture(mGesture);
	}
}
