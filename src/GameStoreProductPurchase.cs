/*
 * Runs one store transaction as a self-destroying component: a caller starts either
 * ProcessPreviewPurchase or ProcessRestore as a coroutine. When the plugin allows a prompt, a
 * prefab is set and the product has a preview texture, the preview path shows a popup over a faded
 * mask and waits until it disappears. The popup's Buy button starts the purchase, and a mask tap
 * or back event dismisses it. Otherwise the purchase runs directly. Two flags,
 * mPreviewPopupIsShowing and mIsProcessing, gate every input handler. Each path ends by invoking
 * onProcessFinished and destroying its own game object.
 */
using UnityEngine;
using System.Collections;

/**
Game - Store Product Purchase
*/
[AddComponentMenu("Game/Common/StoreProduct Purchase")]
public class GameStoreProductPurchase : MonoBehaviour
{
	//- Delegate -
	public delegate void	OnProcessFinished();
	
	//- Variables -
	public OnProcessFinished	onProcessFinished;
	
	/// <summary>
	/// When null, the preview popup is skipped and the product is purchased directly.
	/// </summary>
	public GameObject		previewPopupObjectPrefab;
	
	//- Logic -
	
	private TallenorUITransitionPlayer		mPreviewPopup;
	
	/// <summary>
	/// Set just before Appear and cleared only by the disappear callback; the preview coroutine
	/// polls it, and handlers ignore input while it is false.
	/// </summary>
	private bool						mPreviewPopupIsShowing;
	
	/// <summary>
	/// True while a purchase or restore coroutine runs, so the popup cannot be dismissed and Buy
	/// cannot be pressed twice mid-transaction.
	/// </summary>
	private bool						mIsProcessing;
	
	private GameMainController			mMainController;
	
	private GamePluginManager			mPluginManager;
	
	//- Game -
	private TallenorStoreProductItemData	mProductItemData;
	
	//- Process PreviewPurchase -
	public IEnumerator ProcessPreviewPurchase(TallenorStoreProductItemData pProductData)
	{
		// Handlers and PurchaseProduct depend on these references, so each entry coroutine sets
		// them first.
		mMainController		= GameMainController.SharedController;
		mPluginManager		= GamePluginManager.ShareManager;
		
		//- Game -
		mProductItemData	= pProductData;
		
		yield return new WaitForEndOfFrame();
		
		// check if a preview popup should be shown
		if(mPluginManager.StoreKitShouldShowPrompt && previewPopupObjectPrefab != null && !string.IsNullOrEmpty(mProductItemData.UIPreviewTexture))
		{
			// load preview texture
			Texture2D	previewTexture	= Resources.Load(mProductItemData.UIPreviewTexture, typeof(Texture2D)) as Texture2D;
			
			// load preview title
			string		previewTitle	= Localization.Get(mProductItemData.Title);
			
			// waiting for last popup disappeared
			while(mMainController.ScreenPopupIsShowing)
				yield return new WaitForEndOfFrame();
			
			// Claims the shared popup flag so other popups wait in the same kind of loop; it is
			// released only after this popup is destroyed.
			mMainController.ScreenPopupIsShowing	= true;
			
			// create preview popup
			GameObject	previewPopupObj			= TallenorGlobalDefs.AddChild(mMainController.ScreenRootTrans.gameObject, previewPopupObjectPrefab);
			
			mPreviewPopup						= previewPopupObj.GetComponent<TallenorUITransitionPlayer>();
			
			// The disappear callback is what ends the wait loop below.
			mPreviewPopup.onUIAppeared			+= OnPreviewPopupAppeared;
			mPreviewPopup.onUIDisappeared		+= OnPreviewPopupDisappeared;
			
			GameUIPopupStoreProductContent		previewContent		= mPreviewPopup.GetComponentInChildren<GameUIPopupStoreProductContent>();
			
			previewContent.ContentTexture		= previewTexture;
			previewContent.ContentTitle			= previewTitle;
			
			mMainController.MainScreenMask.onMaskClicked	+= OnPopupOutsideClicked;
			
			// Button click sounds follow the music setting as it stands when the popup opens.
			bool				soundOn				= mMainController.MusicIsOn;
			GameUISpriteIDButton[]
								buttons				= mPreviewPopup.GetComponentsInChildren<GameUISpriteIDButton>();
			foreach(GameUISpriteIDButton button in buttons)
			{
				button.onWidgetClicked	+= OnPreviewPopupButtonClicked;
				button.onWidgetPressed	+= OnPreviewPopupButtonPressed;
				
				// sound
				UIPlaySound				buttonSound		= button.GetComponent<UIPlaySound>();
				if(buttonSound != null)
				{
					buttonSound.enabled	= soundOn;
				}
			}
			
			mMainController.MainScreenMask.ColliderEnabled	= true;
			
			// Fades to 75% black over 0.3 s; dismissal fades back to clear.
			mMainController.ScreenFadeMask(new Color(0.0f, 0.0f, 0.0f, 0.75f), 0.3f);
			
			mPreviewPopupIsShowing	= true;
			
			mPreviewPopup.Appear();
			
			// Exits only after OnPreviewPopupDisappeared runs, which follows a Disappear call.
			while(mPreviewPopupIsShowing)
				yield return new WaitForEndOfFrame();
			
			// Unsubscribes from the mask before this object is destroyed, so later mask clicks do
			// not reach this component.
			mMainController.MainScreenMask.onMaskClicked	-= OnPopupOutsideClicked;
			
			mPreviewPopup.onUIAppeared		-= OnPreviewPopupAppeared;
			mPreviewPopup.onUIDisappeared	-= OnPreviewPopupDisappeared;
			
			foreach(GameUISpriteIDButton button in buttons)
			{
				button.onWidgetClicked	-= OnPreviewPopupButtonClicked;
				button.onWidgetPressed	-= OnPreviewPopupButtonPressed;
			}
			
			// release preview texture
			previewContent.ContentTexture	= null;
			
			// destroy popup
			Destroy(previewPopupObj);
			
			mMainController.ScreenPopupIsShowing	= false;
			
			// unload unused preview texture
			Resources.UnloadAsset(previewTexture);
		}
		else
		{
			// Waits for the purchase to finish before reporting completion.
			yield return StartCoroutine(PurchaseProduct());
		}
		
		// The callback runs before this object is destroyed.
		if(onProcessFinished != null)
			onProcessFinished();
		
		Destroy(gameObject);
	}
	
	private void OnPreviewPopupAppeared(TallenorUITransitionPlayer pPanel)
	{
		
	}
	
	private void OnPreviewPopupDisappeared(TallenorUITransitionPlayer pPanel)
	{
		mPreviewPopupIsShowing	=	false;
	}
	
	private void OnPreviewPopupButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
	{
		if(!mPreviewPopupIsShowing)
			return;
		
		if(mIsProcessing)
			return;
		
		// The cast holds because only GameUISpriteIDButton instances were subscribed.
		GameUISpriteIDButton	mIDButton	= (GameUISpriteIDButton)pButton;
		
		switch(mIDButton.buttonId)
		{
		case GameButtonId.Store_Preview_Buy:
			{
				// Any other button id is ignored, and the popup stays open after buying.
				StartCoroutine(PurchaseProduct());
			}
			break;
		}
	}
	
	private void OnPreviewPopupButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
	{
		if(!mPreviewPopupIsShowing)
			return;
		
		if(mIsProcessing)
			return;
		
		// Pressed visuals change only while the popup is idle.
		pButton.Pressed	=	pIsDown;
	}
	
	private void OnPopupOutsideClicked()
	{
		if(!mPreviewPopupIsShowing)
			return;
		
		if(mIsProcessing)
			return;
		
		// Triggers the disappear callback, which releases the waiting coroutine.
		mPreviewPopup.Disappear();
		
		mMainController.MainScreenMask.ColliderEnabled	= false;
		
		mMainController.ScreenFadeMask(Color.clear, 0.3f);
	}
	
	private IEnumerator PurchaseProduct()
	{
		// The flag spans the whole plugin call, so popup input stays blocked until the store
		// responds.
		mIsProcessing	= true;
		
		yield return StartCoroutine(mPluginManager.StoreKitPurchaseProduct(mProductItemData.BundleId));
		
		mIsProcessing	= false;
	}
	
	//- Process Restore -
	public IEnumerator ProcessRestore()
	{
		// The restore path never shows a popup.
		mMainController	= GameMainController.SharedController;
		mPluginManager	= GamePluginManager.ShareManager;
		
		yield return new WaitForEndOfFrame();
		
		mIsProcessing	= true;
		
		yield return StartCoroutine(mPluginManager.StoreKitRestore());
		
		mIsProcessing	= false;
		
		if(onProcessFinished != null)
			onProcessFinished();
		
		Destroy(gameObject);
	}
	
	public void ProcessBackEvent()
	{
		// Back behaves like an outside tap, with the same guards, and does nothing if no popup is
		// showing.
		OnPopupOutsideClicked();
	}
};
