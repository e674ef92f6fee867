// Stand-in for the gesture library's pinch (PinchGesture): this update's change of finger distance.
using UnityEngine;

public class PinchGesture
{
	public ContinuousGesturePhase Phase { get; internal set; }
	public Vector2 Position { get; internal set; }
	public float Delta { get; internal set; }
}
