// Stand-in for the gesture library's drag (DragGesture): where it is and this update's move.
using UnityEngine;

public class DragGesture
{
	public ContinuousGesturePhase Phase { get; internal set; }
	public Vector2 Position { get; internal set; }
	public Vector2 DeltaMove { get; internal set; }
}
