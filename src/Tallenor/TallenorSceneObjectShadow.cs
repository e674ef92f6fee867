using UnityEngine;
using System.Collections;

/// <summary>
/// A blob shadow on a child of the character: stays right under its parent at the height above the
/// parent's ground point that it had at start.
/// </summary>
[AddComponentMenu("Tallenor/Scene/Object Shadow")]
public class TallenorSceneObjectShadow : MonoBehaviour
{
	private float mHeightAboveParent = 0.0f;
	
	void Start()
	{
		if (transform.parent != null)
		{
			mHeightAboveParent = transform.position.y - transform.parent.position.y;
		}
	}
	
	void LateUpdate()
	{
		Transform lParent = transform.parent;
		if (lParent == null)
		{
			return;
		}
		
		Vector3 lPos = lParent.position;
		lPos.y += mHeightAboveParent;
		transform.position = lPos;
	}
}
