// Stand-in for the gesture library's pinch recognizer (PinchRecognizer): plays a queued pinch over several frames.
using UnityEngine;

public class PinchRecognizer : GestureRecognizer<PinchGesture>
{
	private FingerGestures.QueuedInput mInput;
	private PinchGesture mGesture;
	private int mStep;

	void Update()
	{
		if (mInput == null)
		{
			mInput = FingerGestures.Take(FingerGestures.InputKind.Pinch, 2);
			if (mInput == null) return;

			mGesture = new PinchGesture();
			mGesture.Position = mInput.position;
			mStep = 0;
		}

		mStep++;
		if (mStep <= FingerGestures.ContinuousSteps)
		{
			mGesture.Delta = mInput.delta / FingerGestures.ContinuousSteps;
			mGesture.Phase = (mStep == 1) ? ContinuousGesturePhase.Started : ContinuousGesturePhase.Updated;
		}
		else
		{
			mGesture.Delta = 0f;
			mGesture.Phase = ContinuousGesturePhase.Ended;
			mInput = null;
		}
		RaiseGesture(mGesture);
	}
}
