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
	
	[SerializeField]
	private Color mMaskColor = Color.clear;
	private bool mColliderEnabled;
	
	private UIWidget mMaskWidget;
	private Collider mMaskCollider;
	
	private int mFadeId;
	
	#region MonoBehaviour
	
	private void OnClick()
	{
		if (!ColliderEnabled)
			return;
		
		if (onMaskClicked != null)
			onMaskClicked();
	}
	
	#endregion
	
	public Color MaskColor {
		get {
			UIWidget widget = MaskWidget;
			return widget != null ? widget.color : mMaskColor;
		}
		set {
			mMaskColor = value;
			UIWidget widget = MaskWidget;
			if (widget != null) {
				widget.color = value;
			}
		}
	}
	
	public bool ColliderEnabled {
		get {
			Collider maskCollider = MaskCollider;
			return maskCollider != null ? maskCollider.enabled : mColliderEnabled;
		}
		set {
			mColliderEnabled = value;
			Collider maskCollider = MaskCollider;
			if (maskCollider != null) {
				maskCollider.enabled = value;
			}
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
		while (time < pDuration) {
			MaskColor = Color.Lerp(fromColor, pToColor, time / pDuration);
			yield return null;
			
			if (fadeId != mFadeId)
				yield break;
			time += Time.deltaTime;
		}
		
		MaskColor = pToColor;
	}
	
	private UIWidget MaskWidget {
		get {
			if (mMaskWidget == null) {
				mMaskWidget = GetComponentInChildren<UIWidget>();
			}
			return mMaskWidget;
		}
	}
	
	private Collider MaskCollider {
		get {
			if (mMaskCollider == null) {
				mMaskCollider = GetComponent<Collider>();
			}
			return mMaskCollider;
		}
	}
}
