/*
 * Shows a one-off present popup through the PresentInvitation coroutine. It stays hidden until no
 * other screen popup is showing, then claims the shared ScreenPopupIsShowing flag, places itself
 * under the screen root and credits pDays invitations to GameData. A button click or
 * ProcessBackEvent sets mIsClosed, which ends the wait; the flag is then released, pOnClosed runs
 * and the object destroys itself.
 */
using UnityEngine;
using System.Collections;

/**
Game - Daily Invitation Present
*/
[AddComponentMenu("Game/Common/Invitation Present")]
public class GameInvitationPresent : MonoBehaviour
{
	//- Logic -
	
	private bool		mIsClosed;
	
	//- Process Present -
	public IEnumerator PresentInvitation(int pDays, Vector3 pPosition, System.Action pOnClosed)
	{
		GameMainController		mainController		= GameMainController.SharedController;
		
		// Hidden so nothing shows while an earlier popup still holds the screen.
		gameObject.SetActive(false);
		
		// waiting for last popup disappeared
		while(mainController.ScreenPopupIsShowing)
			yield return new WaitForEndOfFrame();
		
		mainController.ScreenPopupIsShowing		= true;
		
		// show the popup under the screen root
		Transform		screenRootTrans		= mainController.ScreenRootTrans;
		transform.parent			= screenRootTrans;
		transform.localRotation		= Quaternion.identity;
		transform.localScale		= Vector3.one;
		transform.position			= screenRootTrans.position + pPosition;
		gameObject.SetActive(true);
		
		// The days are credited as soon as the popup appears, not when it closes.
		GameData.SharedData.InvitationAddRemainingTimes(pDays);
		
		TallenorUISpriteButton		button		= GetComponentInChildren<TallenorUISpriteButton>();
		button.onWidgetClicked	+= OnPresentButtonClicked;
		button.GetComponent<UIPlaySound>().enabled	= mainController.MusicIsOn;
		
		mIsClosed	= false;
		while(!mIsClosed)
			yield return new WaitForEndOfFrame();
		
		// Unsubscribed before the callback and Destroy, so no click reaches a destroyed handler.
		button.onWidgetClicked	-= OnPresentButtonClicked;
		
		mainController.ScreenPopupIsShowing		= false;
		
		if(pOnClosed != null)
			pOnClosed();
		
		Destroy(gameObject);
	}
	
	private void OnPresentButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
	{
		mIsClosed	= true;
	}
	
	public void ProcessBackEvent()
	{
		mIsClosed	= true;
	}
};
