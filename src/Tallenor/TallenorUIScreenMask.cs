using UnityEngine;
using System.Collections;

/// <summary>
/// The full screen mask: its widget's colour fades the screen, its collider takes the clicks
/// outside the popups while enabled.
/// </summary>
[AddComponentMenu("Tallenor/UI/Screen Mask")]
public class TallenorUIScreenMask : MonoBehaviour
{
	public System.Action onMaskClicked;
	
	private int mFadeId;
	
	#region MonoBehaviour
	
	void OnClick()
	{
		if (ColliderEnabled && onMaskClicked != null)
			onMaskClicked();
	}
	
	#endregion
	
	public Color MaskColor
	{
		get
		{
			return GetComponentInChildren<UIWidget>().color;
		}
		set
		{
			GetComponentInChildren<UIWidget>().color = value;
		}
	}
	
	public bool ColliderEnabled
	{
		get
		{
			return collider.enabled;
		}
		set
		{
			collider.enabled = value;
		}
	}
	
	/// <summary>
	/// Fades the mask colour to pToColor in pDuration seconds. A newer fade stops an older one.
	/// </summary>
	public IEnumerator FadeMask(Color pToColor, float pDuration)
	{
		int fadeId = ++mFadeId;
		Color fromColor = MaskColor;
		
		float time = 0.0f;
		while (time < pDuration)
		{
			MaskColor = Color.Lerp(fromColor, pToColor, time / pDuration);
			yield return null;
			
			if (fadeId != mFadeId)
				yield break;
			time += Time.deltaTime;
		}
		
		MaskColor = pToColor;
	}
}
