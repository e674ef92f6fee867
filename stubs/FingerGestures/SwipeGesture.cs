// Stand-in for the gesture library's swipe (SwipeGesture): direction, velocity in pixels a second and start.
using UnityEngine;

public class SwipeGesture
{
	public FingerGestures.SwipeDirection Direction { get; internal set; }
	public float Velocity { get; internal set; }
	public Vector2 StartPosition { get; internal set; }
}
