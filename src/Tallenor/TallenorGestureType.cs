/*
 * Gesture kinds as single bits, so several can be combined into one value.
 */
using System;

[Flags]
public enum TallenorGestureType
{
	None = 0,
	Tap = 1 << 0,
	Drag = 1 << 1,
	TwoFingerDrag = 1 << 2,
	Pinch = 1 << 3,
	Swipe = 1 << 4,
}
