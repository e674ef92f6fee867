using UnityEngine;

/// <summary>
/// Gesture prompt icons: each child of the panel is the icon of the TallenorGestureType it is
/// named after, e.g. "Drag", "Pinch", "TwoFingerDrag".
/// </summary>
[AddComponentMenu("Game/UI/Gesture Panel")]
public class GameGesturePanel : MonoBehaviour
{
	public void ResetShowedGestureTypes(TallenorGestureType[] pTypes)
	{
		foreach (Transform icon in transform)
		{
			icon.gameObject.SetActive(pTypes != null && System.Array.Exists(pTypes, pType => pType.ToString() == icon.name));
		}
	}
	
	public void HideGestureIcon(TallenorGestureType pType)
	{
		transform.Find(pType.ToString()).gameObject.SetActive(false);
	}
}
