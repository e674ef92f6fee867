/*
 * Captures the screen to a PNG file and then offers it in a photo popup for saving or sharing.
 * Start hides the popup, waits for the end of the frame, reads the pixels and writes them to
 * ScreenshotPath, then waits for the shared popup flag to be free before showing the popup over a
 * dimmed mask. Button and mask handlers drive the popup until its disappear transition clears
 * mPhotoPopupIsShowing; Start then unsubscribes, frees the texture, releases the flag, raises
 * onScreenshotProcessFinished and destroys the object. mIsProcessing blocks input while a share
 * coroutine runs.
 */
using UnityEngine;
using System.Collections;
using System.IO;

/**
Game - Screenshot Capture
*/
[AddComponentMenu("Game/Common/Screenshot Capture")]
public class GameScreenshotCapture : MonoBehaviour
{
	//- Variables -
	public System.Action	onScreenshotProcessFinished;
	
	// shown by the popup's share button, holds the social and mail buttons
	public GameObject		shareChoiceObject;
	
	//- Logic -
	
	private TallenorUITransitionPlayer		mPhotoPopup;
	
	/// <summary>
	/// True from just before Appear until the disappear transition ends; every handler ignores
	/// input outside that span.
	/// </summary>
	private bool						mPhotoPopupIsShowing;
	
	/// <summary>
	/// Set while a share coroutine runs, so clicks, presses and outside taps are ignored until it
	/// returns.
	/// </summary>
	private bool						mIsProcessing;
	
	private GameMainController			mMainController;
	
	private GamePluginManager			mPluginManager;
	
	//- Process Capture -
	private IEnumerator Start()
	{
		mMainController		= GameMainController.SharedController;
		mPluginManager		= GamePluginManager.ShareManager;
		
		// Index zero takes the first match; the true argument includes inactive children.
		mPhotoPopup			= GetComponentsInChildren<TallenorUITransitionPlayer>(true)[0];
		GameUIPopupPhotoContent		photoContent	= GetComponentsInChildren<GameUIPopupPhotoContent>(true)[0];
		TallenorUISpriteButton[]	buttons			= GetComponentsInChildren<TallenorUISpriteButton>(true);
		
		// keep the popup out of the screenshot
		mPhotoPopup.gameObject.SetActive(false);
		
		// ReadPixels must run after rendering has finished, so the capture waits for the end of
		// the frame.
		yield return new WaitForEndOfFrame();
		
		// capture screen
		string		screenshotPath	= mMainController.ScreenshotPath;
		Texture2D	screenshot		= new Texture2D(Screen.width, Screen.height);
		screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenshot.Apply();
		// Creates the folder if it is absent, so the write does not fail.
		Directory.CreateDirectory(Path.GetDirectoryName(screenshotPath));
		File.WriteAllBytes(screenshotPath, screenshot.EncodeToPNG());
		
		// waiting for last popup disappeared
		while(mMainController.ScreenPopupIsShowing)
			yield return new WaitForEndOfFrame();
		
		mMainController.ScreenPopupIsShowing	= true;
		
		mPhotoPopup.gameObject.SetActive(true);
		// The share choice starts closed; Button_Share opens it.
		shareChoiceObject.SetActive(false);
		
		photoContent.TextureContent			= screenshot;
		
		mPhotoPopup.onUIDisappeared			+= OnPhotoPopupDisappeared;
		mMainController.MainScreenMask.onMaskClicked	+= OnPopupOutsideClicked;
		
		bool		soundOn		= mMainController.MusicIsOn;
		foreach(TallenorUISpriteButton button in buttons)
		{
			button.onWidgetClicked	+= OnPhotoPopupButtonClicked;
			button.onWidgetPressed	+= OnPhotoPopupButtonPressed;
			button.GetComponent<UIPlaySound>().enabled	= soundOn;
		}
		
		// Enables the mask collider so outside taps reach OnPopupOutsideClicked; closing switches
		// it off again.
		mMainController.MainScreenMask.ColliderEnabled	= true;
		
		mMainController.ScreenFadeMask(new Color(0.0f, 0.0f, 0.0f, 0.75f), 0.3f);
		
		mPhotoPopupIsShowing	= true;
		
		mPhotoPopup.Appear();
		
		// cleared by OnPhotoPopupDisappeared once the disappear transition has finished
		while(mPhotoPopupIsShowing)
			yield return new WaitForEndOfFrame();
		
		mMainController.MainScreenMask.onMaskClicked	-= OnPopupOutsideClicked;
		mPhotoPopup.onUIDisappeared		-= OnPhotoPopupDisappeared;
		foreach(TallenorUISpriteButton button in buttons)
		{
			button.onWidgetClicked	-= OnPhotoPopupButtonClicked;
			button.onWidgetPressed	-= OnPhotoPopupButtonPressed;
		}
		
		// release screenshot texture
		photoContent.TextureContent		= null;
		// A texture created in code is not freed until destroyed, so it is destroyed once the
		// popup no longer shows it.
		Destroy(screenshot);
		
		// Released only after the popup is gone, letting the next waiting popup show.
		mMainController.ScreenPopupIsShowing	= false;
		
		if(onScreenshotProcessFinished != null)
			onScreenshotProcessFinished();
		
		Destroy(gameObject);
	}
	
	private void OnPhotoPopupDisappeared(TallenorUITransitionPlayer pPanel)
	{
		mPhotoPopupIsShowing	= false;
	}
	
	// The popup's buttons are told apart by their object names.
	private void OnPhotoPopupButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
	{
		if(!mPhotoPopupIsShowing || mIsProcessing)
			return;
		
		string		screenshotPath	= mMainController.ScreenshotPath;
		string		shareTitle		= Localization.Get("txt_share_photo_title");
		// The app link is appended on its own line.
		string		shareContent	= Localization.Get("txt_share_photo_content") + "\n" + mPluginManager.AppLink;
		
		switch(pButton.name)
		{
		case "Button_Album":
			StartCoroutine(ProcessShare(mPluginManager.PhotoAlbumSaveImage(screenshotPath)));
			break;
		case "Button_Share":
			shareChoiceObject.SetActive(true);
			break;
		case "Button_Social":
			// Sina Weibo for simplified Chinese, Facebook otherwise
			if(mPluginManager.Language == GameLanguage.ChineseSimplified)
				StartCoroutine(ProcessShare(mPluginManager.ShareContentBySinaWeibo(screenshotPath, shareTitle, shareContent)));
			else
				StartCoroutine(ProcessShare(mPluginManager.ShareContentByFacebook(screenshotPath, shareTitle, shareContent)));
			break;
		case "Button_Mail":
			StartCoroutine(ProcessShare(mPluginManager.ShareContentByMail(screenshotPath, shareTitle, shareContent, false)));
			break;
		}
	}
	
	private void OnPhotoPopupButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
	{
		if(!mPhotoPopupIsShowing || mIsProcessing)
			return;
		
		// The pressed look follows input only while input is accepted, so no button looks pressed
		// during a share.
		pButton.Pressed	=	pIsDown;
	}
	
	private IEnumerator ProcessShare(IEnumerator pShareProcess)
	{
		mIsProcessing	= true;
		
		// Hides the share choice as soon as any share starts.
		shareChoiceObject.SetActive(false);
		
		// Waits for the plugin's share coroutine to finish before input is accepted again.
		yield return StartCoroutine(pShareProcess);
		
		mIsProcessing	= false;
	}
	
	private void OnPopupOutsideClicked()
	{
		if(!mPhotoPopupIsShowing || mIsProcessing)
			return;
		
		// an open share choice is closed first
		if(shareChoiceObject.activeSelf)
		{
			shareChoiceObject.SetActive(false);
			mPluginManager.ShareContentCancelledByUser();
			return;
		}
		
		// Starts the disappear transition; its onUIDisappeared callback later ends the wait in
		// Start.
		mPhotoPopup.Disappear();
		
		mMainController.MainScreenMask.ColliderEnabled	= false;
		
		mMainController.ScreenFadeMask(Color.clear, 0.3f);
	}
	
	/// <summary>
	/// Back acts like a tap outside.
	/// </summary>
	public void ProcessBackEvent()
	{
		OnPopupOutsideClicked();
	}
};
