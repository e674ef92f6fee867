// Stand-in for the gesture library's tap (TapGesture).
using UnityEngine;

public class TapGesture
{
	public Vector2 Position { get; internal set; }
}
