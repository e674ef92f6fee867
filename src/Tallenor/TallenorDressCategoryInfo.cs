using UnityEngine;

/// <summary>
/// How the dress scene frames the character for a model category.
/// </summary>
public class TallenorDressCategoryInfo
{
	public Vector3 focusPos;
	public float focusScale;
	public float focusAngle;
}
