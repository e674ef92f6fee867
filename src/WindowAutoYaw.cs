using UnityEngine;

/// <summary>
/// Slowly turns the object's yaw back to 0 while enabled.
/// </summary>
[AddComponentMenu("Game/Scene/Window Auto Yaw")]
public class WindowAutoYaw : MonoBehaviour
{
	void Update()
	{
		Vector3 eulerAngles = transform.localEulerAngles;
		if (eulerAngles.y == 0.0f)
		{
			return;
		}
		
		eulerAngles.y = Mathf.LerpAngle(eulerAngles.y, 0.0f, Time.deltaTime * 2.0f);
		if (Mathf.Abs(TallenorGlobalDefs.WrapAngle(eulerAngles.y)) < 0.1f)
		{
			eulerAngles.y = 0.0f;
		}
		transform.localEulerAngles = eulerAngles;
	}
}
