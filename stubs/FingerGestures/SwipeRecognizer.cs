// Stand-in for the gesture library's swipe recognizer (SwipeRecognizer): one swipe a frame from the queued input.
using UnityEngine;

public class SwipeRecognizer : GestureRecognizer<SwipeGesture>
{
	// How long a swipe's finger is taken to move, in seconds.
	private const float SwipeDuration = 0.2f;

	void Update()
	{
		FingerGestures.QueuedInput input = FingerGestures.Take(FingerGestures.InputKind.Swipe, 1);
		if (input == null) return;

		Vector2 direction;
		switch (input.direction)
		{
			case FingerGestures.SwipeDirection.Left:	direction = new Vector2(-1f, 0f);	break;
			case FingerGestures.SwipeDirection.Right:	direction = new Vector2(1f, 0f);	break;
			case FingerGestures.SwipeDirection.Up:		direction = new Vector2(0f, 1f);	break;
			default:									direction = new Vector2(0f, -1f);	break;
		}

		SwipeGesture gesture = new SwipeGesture();
		gesture.Direction = input.direction;
		gesture.Velocity = input.velocity;
		gesture.StartPosition = input.position;
		gesture.Position = input.position + direction * (input.velocity * SwipeDuration);
		RaiseGesture(gesture);
	}
}
