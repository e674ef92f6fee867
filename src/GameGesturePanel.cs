using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gesture prompt icons: each child of the panel is the icon of the TallenorGestureType it is
/// named after, e.g. "Drag", "Pinch", "TwoFingerDrag".
/// </summary>
[AddComponentMenu("Game/UI/Gesture Panel")]
public class GameGesturePanel : MonoBehaviour
{
	public void ResetShowedGestureTypes(TallenorGestureType[] pTypes)
	{
		List<string> showedNames = new List<string>();
		if (pTypes != null) {
			foreach (TallenorGestureType type in pTypes) {
				if (type != TallenorGestureType.None) {
					showedNames.Add(type.ToString());
				}
			}
		}
		
		foreach (Transform icon in GestureIcons) {
			icon.gameObject.SetActive(showedNames.Contains(icon.name));
		}
	}
	
	public void HideGestureIcon(TallenorGestureType pType)
	{
		string iconName = pType.ToString();
		foreach (Transform icon in GestureIcons) {
			if (icon.name == iconName) {
				icon.gameObject.SetActive(false);
			}
		}
	}
	
	private List<Transform> GestureIcons {
		get {
			List<Transform> icons = new List<Transform>();
			foreach (Transform trans in GetComponentsInChildren<Transform>(true)) {
				if (trans.parent == transform) {
					icons.Add(trans);
				}
			}
			return icons;
		}
	}
}
