using UnityEngine;

/// <summary>
/// Sits on a UI panel's transition player. While the panel shows, the evaded root is shifted
/// sideways by half the panel's width on screen, away from the panel, so the content stays out
/// from under it; the shift is taken back as soon as the panel starts to hide.
/// </summary>
[AddComponentMenu("Game/Scene/Content Auto Evade")]
public class GameSceneContentAutoEvade : MonoBehaviour
{
	// the dress scene evades horizontally only
	public bool evadedHorizontally = true;
	public bool evadedVertically = false;
	
	private Transform mEvadedRootTrans;
	private Vector3 mEvadedOffset;
	private bool mIsEvaded;
	
	public Transform EvadedRootTrans
	{
		set
		{
			Recover();
			mEvadedRootTrans = value;
		}
	}
	
	void Update()
	{
		// the panel is measured once it has fully appeared
		bool panelIsShowing = GetComponent<TallenorUITransitionPlayer>().IsShowed;
		
		if (panelIsShowing && !mIsEvaded)
		{
			Evade();
		}
		else if (!panelIsShowing && mIsEvaded)
		{
			Recover();
		}
	}
	
	void OnDisable()
	{
		Recover();
	}
	
	private void Evade()
	{
		UIPanel panel = GetComponentInChildren<UIPanel>();
		Camera uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		Camera sceneCamera = Camera.main;
		
		// the panel's clip region on screen
		Vector4 region = panel.baseClipRegion;
		Vector3 panelMin = uiCamera.WorldToScreenPoint(panel.transform.TransformPoint(new Vector3(region.x - region.z / 2, region.y - region.w / 2, 0.0f)));
		Vector3 panelMax = uiCamera.WorldToScreenPoint(panel.transform.TransformPoint(new Vector3(region.x + region.z / 2, region.y + region.w / 2, 0.0f)));
		Vector3 rootScreenPos = sceneCamera.WorldToScreenPoint(mEvadedRootTrans.position);
		
		Vector3 screenOffset = Vector3.zero;
		screenOffset.x = Mathf.Abs(panelMax.x - panelMin.x) / 2 * ((panelMin.x + panelMax.x) / 2 < rootScreenPos.x ? 1 : -1);
		
		mEvadedOffset = sceneCamera.ScreenToWorldPoint(rootScreenPos + screenOffset) - mEvadedRootTrans.position;
		mEvadedRootTrans.position += mEvadedOffset;
		mIsEvaded = true;
	}
	
	private void Recover()
	{
		if (mIsEvaded)
		{
			mEvadedRootTrans.position -= mEvadedOffset;
			mIsEvaded = false;
		}
	}
}
