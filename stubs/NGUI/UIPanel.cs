// Stand-in for the UI library's panel (UIPanel): its clip region and the offset of that region.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] protected Vector2 mClipOffset = Vector2.zero;
	[SerializeField] protected Vector4 mClipRegion = Vector4.zero;

	public Vector2 clipOffset
	{
		get { return mClipOffset; }
		set { mClipOffset = value; }
	}

	/// <summary>
	/// Centre x, y and size w, h of the clipped area.
	/// </summary>
	public Vector4 baseClipRegion
	{
		get { return mClipRegion; }
		set { mClipRegion = value; }
	}
}
