using UnityEngine;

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
		mHeightAboveParent = transform.position.y - transform.parent.position.y;
	}
	
	void LateUpdate()
	{
		Vector3 lPos = transform.parent.position;
		lPos.y += mHeightAboveParent;
		transform.position = lPos;
	}
}
