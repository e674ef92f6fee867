using UnityEngine;

/// <summary>
/// How the dress scene frames the character for a model category.
/// </summary>
public class TallenorDressCategoryInfo
{
	public Vector3 focusPos = Vector3.zero;
	public float focusScale = 1f;
	public float focusAngle = 0f;
}
