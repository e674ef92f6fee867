using UnityEngine;

/// <summary>
/// Keeps this object (a camera) at a distance and angles from a target point, looking at it. The
/// distance and angles start from where the object stands when following begins.
/// </summary>
[AddComponentMenu("Tallenor/Scene/Object Follow")]
public class TallenorSceneObjectFollow : MonoBehaviour
{
	// how far in front of an obstruction the object is kept
	private const float OBSTRUCTION_MARGIN = 0.1f;
	
	public float followDistanceMin = 1.0f;
	public float followDistanceMax = 10.0f;
	
	public float rotationElevationAngleMin = 0.0f;
	public float rotationElevationAngleMax = 80.0f;
	
	public int obstructionLayerMask = 0;
	
	private Transform mFollowTarget = null;
	private Vector3 mFollowOffset = Vector3.zero;
	
	private bool mFollowIsInited = false;
	private float mDistance = 0.0f;
	private float mYawAngle = 0.0f;
	private float mElevationAngle = 0.0f;
	
	#region MonoBehaviour
	
	void OnEnable()
	{
		mFollowIsInited = false;
	}
	
	void LateUpdate()
	{
		if (!mFollowIsInited)
		{
			InitFollowFromPosition();
		}
		
		Vector3 lFocusPos = FocusPosition;
		
		float lYaw = mYawAngle * Mathf.Deg2Rad;
		float lElevation = mElevationAngle * Mathf.Deg2Rad;
		Vector3 lDirection = new Vector3(-Mathf.Sin(lYaw) * Mathf.Cos(lElevation), Mathf.Sin(lElevation), -Mathf.Cos(lYaw) * Mathf.Cos(lElevation));
		
		float lDistance = mDistance;
		RaycastHit lHit;
		if (Physics.Raycast(new Ray(lFocusPos, lDirection), out lHit, mDistance, obstructionLayerMask))
		{
			lDistance = Mathf.Max(0.0f, Vector3.Distance(lFocusPos, lHit.point) - OBSTRUCTION_MARGIN);
		}
		
		transform.position = lFocusPos + lDirection * lDistance;
		transform.rotation = Quaternion.LookRotation(-lDirection);
	}
	
	#endregion
	
	#region Control
	
	public void SetFollowTarget(Transform pTarget, Vector3 pOffset)
	{
		mFollowTarget = pTarget;
		mFollowOffset = pOffset;
		mFollowIsInited = false;
	}
	
	/// <summary>
	/// Turns around the target by pDegrees.x and raises the view by pDegrees.y, within the elevation limits.
	/// </summary>
	public void Rotate(Vector2 pDegrees)
	{
		if (!mFollowIsInited)
		{
			InitFollowFromPosition();
		}
		
		mYawAngle += pDegrees.x;
		mElevationAngle = Mathf.Clamp(mElevationAngle + pDegrees.y, rotationElevationAngleMin, rotationElevationAngleMax);
	}
	
	/// <summary>
	/// Changes the follow distance by pDelta, within the distance limits.
	/// </summary>
	public void Zoom(float pDelta)
	{
		if (!mFollowIsInited)
		{
			InitFollowFromPosition();
		}
		
		mDistance = Mathf.Clamp(mDistance + pDelta, followDistanceMin, followDistanceMax);
	}
	
	#endregion
	
	private Vector3 FocusPosition
	{
		get
		{
			return mFollowTarget.position + mFollowOffset;
		}
	}
	
	private void InitFollowFromPosition()
	{
		Vector3 lDelta = transform.position - FocusPosition;
		float lDistance = lDelta.magnitude;
		
		mYawAngle = Mathf.Atan2(-lDelta.x, -lDelta.z) * Mathf.Rad2Deg;
		mElevationAngle = Mathf.Asin(Mathf.Clamp(lDelta.y / lDistance, -1.0f, 1.0f)) * Mathf.Rad2Deg;
		
		mDistance = Mathf.Clamp(lDistance, followDistanceMin, followDistanceMax);
		mElevationAngle = Mathf.Clamp(mElevationAngle, rotationElevationAngleMin, rotationElevationAngleMax);
		mFollowIsInited = true;
	}
}
