// Stand-in for the gesture library's phases of a continuous gesture (ContinuousGesturePhase).
public enum ContinuousGesturePhase
{
	Started,
	Updated,
	Ended,
}
