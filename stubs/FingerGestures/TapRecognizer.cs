// Stand-in for the gesture library's tap recognizer (TapRecognizer): one tap a frame from the queued input.
using UnityEngine;

public class TapRecognizer : GestureRecognizer<TapGesture>
{
	void Update()
	{
		FingerGestures.QueuedInput input = FingerGestures.Take(FingerGestures.InputKind.Tap, 1);
		if (input == null) return;

		TapGesture gesture = new TapGesture();
		gesture.Position = input.position;
		RaiseGesture(gesture);
	}
}
