/*
 * Drives a photo scene with two backgrounds: a horizontally scrolling ring of pictures and a live
 * device camera feed. A PlayStatus field gates all input; mode changes run as coroutines that turn
 * the old background edge-on around x, swap content and turn the new one back flat. The picture
 * ring keeps a fixed row of UI textures that are moved and reused as they leave a band, each
 * pointing at a node of a circular asset list. Drags, swipes and prev/next buttons only set scroll
 * distances, and PlayUpdate animates them each frame. The frame loop also mirrors the camera feed
 * for screen orientation and may open a daily present popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameImageCameraPhotoSceneManager : GamePhotoSceneManagerBase
{
	/// <summary>
	/// Non blocks all scene and UI input; ModeSwitch is set while a mode change or alert coroutine
	/// runs, so SceneIsIdling also reports false during it.
	/// </summary>
	private enum PlayStatus
	{
		Non,
		ImageMode,
		CameraMode,
		ModeSwitch
	}
	
	/// <summary>
	/// Starts as Non in Init and stays there until SwitchToImageMode finishes; PlayEnd returns it
	/// to Non.
	/// </summary>
	private PlayStatus mPlayStatus;
	
	private GamePluginManager mPluginManager;
	private GameData mData;
	
	/// <summary>
	/// Count of pictures kept on each side of the current one, so the row holds 2n+1 textures;
	/// InitFirstImageBackground raises a negative value to 0.
	/// </summary>
	public int imageBackgroundPreloadedMaxCountPreSide = 1;
	/// <summary>
	/// Circular source list: GetNext/GetPrevImageAssetDataNode wrap from the end to the start, and
	/// album picks are inserted into it.
	/// </summary>
	private LinkedList<TallenorAssetRefData> mImageBackgroundAssetDatas;
	/// <summary>
	/// Textures on screen, ordered left to right by local x; MoveImageBackground moves nodes
	/// between its ends instead of creating new textures.
	/// </summary>
	private LinkedList<SceneImageBackground> mShowedImageBackgrounds;
	/// <summary>
	/// Node of mShowedImageBackgrounds treated as the middle picture; it survives
	/// CleanPreloadedImageBackground and is the one rotated on mode switches.
	/// </summary>
	private LinkedListNode<SceneImageBackground> mCurrImageBackgroundNode;
	private Transform mCurrImageBackgroundTrans;
	
	/// <summary>
	/// Set to 2 in InitFirstImageBackground; it is the local x gap between neighbours and the size
	/// of one scroll page.
	/// </summary>
	private float mImageBackgroundSpacingX;
	/// <summary>
	/// With n = 1 and the current picture at x 0, the limits are about -4 and 4, just past the
	/// outer pictures at -2 and 2; a picture moved past either limit is moved to the other end.
	/// </summary>
	private float mFirstImageBackgroundLimitPosX;
	private float mLastImageBackgroundLimitPosX;
	
	/// <summary>
	/// Animation length in seconds for the lerp in PlayUpdate: 3 for buttons and drags, 1 to 3 for
	/// swipes.
	/// </summary>
	private float mImageBackgroundScrollTotalTime;
	private float mImageBackgroundScrollTime;
	/// <summary>
	/// Target offset of the whole row, in local x, which PlayUpdate eases toward; set by buttons
	/// and swipes as a multiple of the spacing.
	/// </summary>
	private float mImageBackgroundScrollTargetDistance;
	/// <summary>
	/// Offset already applied since the row last came to rest; PlayUpdate resets it and the target
	/// to 0 once they match.
	/// </summary>
	private float mImageBackgroundScrollDistance;
	/// <summary>
	/// Net count of swipes (right +1, left -1) since the row last came to rest, used to clamp how
	/// far a swipe series may scroll.
	/// </summary>
	private int mImageBackgroundMaxPageCount;
	
	/// <summary>
	/// True while a button or swipe scroll runs, so PlayUpdate keeps animating even while a drag
	/// gesture is active.
	/// </summary>
	private bool mImageBackgroundIsMoving;
	/// <summary>
	/// Set when the album picker starts and cleared in its callback, keeping SceneIsIdling false
	/// meanwhile.
	/// </summary>
	private bool mAlbumPictureIsProcessing;
	
	public Shader backCameraShader;
	public Shader frontCameraShader;
	
	private WebCamTexture mCurrWebCamTexture;
	private WebCamTexture mNextWebCamTexture;
	/// <summary>
	/// Polled by SwitchBackgroundCamera while PrepareNextWebCamTexture runs in its own coroutine.
	/// </summary>
	private bool mNextWebCameraTextureIsReady;
	
	/// <summary>
	/// Which camera is on screen; also picks the shader, the rotation side (180 degrees for the
	/// front camera) and the reversal flag used for mirroring.
	/// </summary>
	private bool mCurrIsForeCamera;
	/// <summary>
	/// Last orientation applied to the feed's scale; setting it to 0 makes the next frame apply the
	/// orientation again.
	/// </summary>
	private ScreenOrientation mCurrScreenOrientation;
	
	/// <summary>
	/// Keeps SceneIsIdling false for the whole camera flip animation.
	/// </summary>
	private bool mCameraIsSwitching;
	
	private UITexture mCameraBackground;
	private Transform mCameraBackgroundTrans;
	
	private GameUISpriteIDButton mImageAlbumButton;
	private GameUISpriteIDButton mCameraSwitchButton;
	
	private GameUISwitchSpriteIDButton mSystemMenuButton;
	private GameUISwitchSpriteIDButton mModeSwitchButton;
	private GameUISwitchSpriteIDButton mMusicButton;
	private TallenorUITransitionPlayer mSystemMenuTransitionPlayer;
	
	public GameObject dailyPresentInvitationObjectPrefab;
	private GameInvitationPresent mInvitationPresent;
	private UILabel mInvitationTimesLabel;
	private bool mDailyPresentIsShowing;
	
	#region SceneManagerBase
	
	protected override void Init()
	{
		base.Init();
		
		mPluginManager = GamePluginManager.ShareManager;
		mData = GameData.SharedData;
		
		mPlayStatus = PlayStatus.Non;
		
		// Builds the first picture now, hidden, so IsSceneReadyForInitialization can wait for its
		// texture before the scene starts.
		InitFirstImageBackground();
	}
	
	protected override void InitBackground()
	{
		base.InitBackground();
		
		// Runs as a coroutine; it waits a frame and then rotates the first picture into view.
		StartCoroutine(SwitchToImageMode());
	}
	
	protected override void CleanBackground()
	{
		// Mode switch and camera coroutines hold references to the backgrounds destroyed below, so
		// they are stopped first.
		StopAllCoroutines();
		
		CleanImageBackground();
		CleanCameraBackground();
		
		base.CleanBackground();
	}
	
	protected override bool IsSceneReadyForInitialization
	{
		get
		{
			// Holds scene start until the first picture's texture has been updated.
			if (!mCurrImageBackgroundNode.Value.BackgroundIsUpdated) {
				return false;
			}
			return base.IsSceneReadyForInitialization;
		}
	}
	
	#endregion
	
	#region 背景音乐控制
	
	public override void SwitchSceneSound(bool pEnabled)
	{
		base.SwitchSceneSound(pEnabled);
		
		mMusicButton.IsOn = pEnabled;
		// Turning music on disables this button's click sound, and turning it off enables it
		// again.
		mMusicButton.GetComponent<UIPlaySound>().enabled = !pEnabled;
	}
	
	#endregion
	
	#region 帧循环处理
	
	protected override void PlayEnd()
	{
		// Status Non makes SceneIsIdling false, so no further input is handled once the scene is
		// ending.
		mPlayStatus = PlayStatus.Non;
		
		base.PlayEnd();
	}
	
	protected override void PlayUpdate()
	{
		base.PlayUpdate();
		
		//地图可以移动，当前画面右滑切换背景时时，从左向右滑动
		if (!IsGestureActive(TallenorGestureType.Drag) || mImageBackgroundIsMoving)
		{
			// Runs while no drag is active or while a button or swipe scroll is animating; right
			// after a drag ends, the distance is inside half a page and the target is 0, so the
			// row snaps back to the nearest page.
			if (mImageBackgroundScrollDistance != mImageBackgroundScrollTargetDistance)
			{
				mImageBackgroundScrollTime += Time.deltaTime;
				// The lerp starts from the distance already reached, with a fraction that grows
				// each frame, so each step covers part of what is left and the motion slows near
				// the end; once the fraction reaches 1 the distance equals the target.
				float distance = Mathf.Lerp(mImageBackgroundScrollDistance, mImageBackgroundScrollTargetDistance, mImageBackgroundScrollTime / mImageBackgroundScrollTotalTime);
				// Only the change since the last frame is applied, because MoveImageBackground
				// moves the pictures relative to where they are.
				Vector3 moveVec = new Vector3(distance - mImageBackgroundScrollDistance, 0.0f, 0.0f);
				mImageBackgroundScrollDistance = distance;
				
				//滑动背景了就再也不提示了
				saveMoveBackgroundFlag();

				mMoveBackgroundTips.SetActive(false);

				MoveImageBackground(moveVec);
			}
			else
			{
				// Target reached: all scroll state returns to zero, so the next scroll measures
				// from the row's new resting place and the swipe page count starts over.
				mImageBackgroundScrollTime = 0.0f;
				mImageBackgroundScrollTargetDistance = 0.0f;
				mImageBackgroundScrollDistance = 0.0f;
				mImageBackgroundMaxPageCount = 0;
				mImageBackgroundIsMoving = false;
			}
		}
		
		// Runs every frame but returns at once when there is no camera background or the
		// orientation is unchanged.
		UpdateCameraBackgroundTextureDirection();
		
		// The daily present check is deferred until no menu, scroll, album pick or camera switch
		// is in progress.
		if (SceneIsIdling)	//禁止与其它菜单、图片流动、摄像头切换的操作同时进行
		{
			CheckDailyPresentAndSwitchToPlayStatus();
		}
	}
	
	private void saveMoveBackgroundFlag()
	{
		// Stores the tip flag and saves the record; PlayUpdate calls this on each frame in which a
		// scroll animates.
		PlayerPrefs.SetInt("moveBackgroundTip", 1);
		mData.SaveRecord();
	}
	
	#endregion
	
	#region Android back键响应
	
	public override bool ProcessBackEvent()
	{
		// The base handler gets the back key first; this scene only acts when the base did not
		// consume it.
		if (base.ProcessBackEvent()) {
			return true;
		}
		
		// Before image mode is first reached, and after PlayEnd, the key is left unhandled.
		if (mPlayStatus == PlayStatus.Non) {
			return false;
		}
		
		// While the present popup is up, the key goes to the popup and is consumed even if the
		// popup reference is already null.
		if (mDailyPresentIsShowing)
		{
			if (mInvitationPresent != null) {
				mInvitationPresent.ProcessBackEvent();
			}
			return true;
		}
		
		// Otherwise back leaves for the Dress scene.
		mGameMainController.WillSwitchNextScene(GameSceneId.Dress);
		PlayEnd();
		return true;
	}
	
	#endregion
	
	#region 按钮响应
	
	protected override void InitHudButtonSettings(IGameUIButtonIdentifier pButton)
	{
		switch (pButton.ButtonId)
		{
		case GameButtonId.Photo_CameraSwitch:
			mCameraSwitchButton = pButton as GameUISpriteIDButton;
			break;
		case GameButtonId.Photo_ImageAlbum:
			mImageAlbumButton = pButton as GameUISpriteIDButton;
			break;
		case GameButtonId.Common_Music:
			mMusicButton = pButton as GameUISwitchSpriteIDButton;
			break;
		case GameButtonId.Dress_SystemMenu:
			mSystemMenuButton = pButton as GameUISwitchSpriteIDButton;
			// The transition player is searched among the menu button's siblings and their
			// children, not on the button itself.
			mSystemMenuTransitionPlayer = mSystemMenuButton.transform.parent.GetComponentInChildren<TallenorUITransitionPlayer>();
			break;
		case GameButtonId.Photo_EnterTStage:
			mInvitationTimesLabel = (pButton as GameUISpriteIDButton).GetComponentInChildren<UILabel>();
			UpdateInvitationTimesLabel();
			break;
		case GameButtonId.Photo_ModeSwitch:
			mModeSwitchButton = pButton as GameUISwitchSpriteIDButton;
			break;
		}
	}
	
	private void systemMenuButtonDisappear()
	{
		// The menu button's IsOn is true while the menu is closed (a click with IsOn true shows it
		// and clears IsOn), so false here means the menu is open; it is hidden and the flag set
		// back.
		if (!mSystemMenuButton.IsOn)
		{
			mSystemMenuTransitionPlayer.Disappear();
			mSystemMenuButton.IsOn = !mSystemMenuButton.IsOn;
		}
	}
	
	protected override bool ProcessHudButtonClick(IGameUIButtonIdentifier pButton)
	{
		if (base.ProcessHudButtonClick(pButton)) {
			return true;
		}
		
		//除了打开系统菜单按钮之外，任何其它的按钮点击事件都应该关闭系统菜单
		if (pButton.ButtonId != GameButtonId.Dress_SystemMenu) {
			// Any other button closes an open system menu before its own action runs.
			systemMenuButtonDisappear();
		}
		
		switch (pButton.ButtonId)
		{
		case GameButtonId.Dress_SystemMenu:
			// IsOn true means the menu is hidden, so this click shows it; the flag is inverted
			// after either branch.
			if (mSystemMenuButton.IsOn) {
				mSystemMenuTransitionPlayer.Appear();
			} else {
				mSystemMenuTransitionPlayer.Disappear();
			}
			mSystemMenuButton.IsOn = !mSystemMenuButton.IsOn;
			break;
		case GameButtonId.Common_Music:
			// Only the controller flag changes here; the music button state follows through
			// SwitchSceneSound.
			mMainController.MusicIsOn = !mMainController.MusicIsOn;
			break;
		case GameButtonId.Common_Home:
			mGameMainController.WillSwitchNextScene(GameSceneId.Main);
			PlayEnd();
			break;
		case GameButtonId.Dress_Store:
			StartCoroutine(UpdateProductInfosAndEnterStore(null));
			break;
		case GameButtonId.Photo_ModeSwitch:
			// A click during ModeSwitch or Non starts nothing, but the click still counts as
			// handled.
			switch (mPlayStatus)
			{
			case PlayStatus.ImageMode:
				StartCoroutine(SwitchToCameraMode());
				break;
			case PlayStatus.CameraMode:
				StartCoroutine(SwitchToImageMode());
				break;
			}
			break;
		case GameButtonId.Photo_EnterTStage:
			StartCoroutine(WantToTtai());
			break;
		case GameButtonId.Photo_ImageAlbum:
			// Set before the picker starts so input stays blocked until
			// ImageBackgroundPickedFromPhotoAlbum runs.
			mAlbumPictureIsProcessing = true;
			Vector2 originalPoint = Vector2.zero;
			if (mImageAlbumButton != null)
			{
				// The button's screen position is passed to the picker as its origin point; if the
				// button or UI camera cannot be found, (0, 0) is used.
				Camera uiCamera = NGUITools.FindCameraForLayer(mImageAlbumButton.gameObject.layer);
				if (uiCamera != null) {
					originalPoint = uiCamera.WorldToScreenPoint(mImageAlbumButton.transform.position);
				}
			}
			StartCoroutine(GamePluginManager.ShareManager.PhotoAlbumPickImage(originalPoint, ImageBackgroundPickedFromPhotoAlbum));
			break;
		case GameButtonId.Photo_ImagePrev:
			// Prev raises the target by one page, shifting the row right to bring the left
			// neighbour into the middle; repeated clicks add up before the animation ends.
			mImageBackgroundIsMoving = true;
			mImageBackgroundScrollTotalTime = 3.0f;
			mImageBackgroundScrollTime = 0.0f;
			mImageBackgroundScrollTargetDistance += mImageBackgroundSpacingX;
			break;
		case GameButtonId.Photo_ImageNext:
			mImageBackgroundIsMoving = true;
			mImageBackgroundScrollTotalTime = 3.0f;
			mImageBackgroundScrollTime = 0.0f;
			// Next lowers the target by one page, moving the row left.
			mImageBackgroundScrollTargetDistance -= mImageBackgroundSpacingX;
			break;
		case GameButtonId.Photo_CameraSwitch:
			// Not forced, so the flip only happens when both a front and a back camera name exist;
			// either way the click is consumed.
			StartCoroutine(SwitchBackgroundCamera(2.0f));
			break;
		default:
			return false;
		}
		
		return true;
	}
	
	protected override bool AllowUITouch
	{
		get {
			if (!SceneIsIdling) {
				return false;
			}
			return base.AllowUITouch;
		}
	}
	
	#endregion
	
	#region 手势响应
	
	protected override void InitSceneGestureTypes()
	{
		base.InitSceneGestureTypes();
		
		// Adds tap and swipe to whatever gesture types the base class enables.
		mValidGestureTypes |= TallenorGestureType.Tap | TallenorGestureType.Swipe;
	}
	
	protected override void InitSceneGestureMaps()
	{
		base.InitSceneGestureMaps();
		
		// Registers Drag as the inferior gesture of Swipe in the base class's gesture map.
		mInferiorityGestureMaps.Add(TallenorGestureType.Swipe, new [] { TallenorGestureType.Drag });
	}
	
	protected override bool AllowSceneTouch
	{
		get {
			if (!SceneIsIdling) {
				return false;
			}
			return base.AllowSceneTouch;
		}
	}
	
	protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
	{
		if (base.ProcessSceneTapAfterBase(pTapGesture)) {
			return true;
		}
		
		//除了打开系统菜单按钮之外，任何其它的按钮点击事件都应该关闭系统菜单
		systemMenuButtonDisappear();
		
		// Any tap that the base does not handle is consumed here after closing the system menu.
		return true;
	}
	
	protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
	{
		if (base.ProcessSceneDragAfterBase(pDragGesture)) {
			return true;
		}
		
		switch(pDragGesture.Phase)
		{
		case ContinuousGesturePhase.Started:
			mImageBackgroundIsMoving = false;
			mImageBackgroundScrollTotalTime = 3.0f;
			mImageBackgroundScrollTime = 0.0f;
			
			// The touch point is turned into the background root's local space on the root's z
			// plane, so drag offsets use the same units as the picture spacing.
			mHitPointPos = mBackgroundRootTrans.InverseTransformPoint(TallenorGlobalDefs.GetWorldPos(mMainCamera, pDragGesture.Position, mBackgroundRootTrans.position.z));
			mHitPointPos.z = 0.0f;
			break;
		case ContinuousGesturePhase.Updated:
			Vector3 newHitPoint = mBackgroundRootTrans.InverseTransformPoint(TallenorGlobalDefs.GetWorldPos(mMainCamera, pDragGesture.Position, mBackgroundRootTrans.position.z));
			newHitPoint.z = 0.0f;
			// y is held at the start value so the row only moves horizontally.
			newHitPoint.y = mHitPointPos.y;
			mHitPointOffset = newHitPoint - mHitPointPos;
			//确保一次可以拖动
			mImageBackgroundScrollDistance += mHitPointOffset.x;
			// The new point becomes the reference, so each Updated event applies only the movement
			// since the last one.
			mHitPointPos = newHitPoint;
			
			MoveImageBackground(mHitPointOffset);
			
			//最多只能拖动到两个界限距离
			if (mImageBackgroundScrollDistance >= mImageBackgroundSpacingX / 2.0f) {
				// Keeps the distance within half a page either way: with spacing 2, a drag that
				// reaches 1.3 becomes -0.7, so after release the row moves 0.7 further to the page
				// the finger passed rather than 1.3 back.
				mImageBackgroundScrollDistance -= mImageBackgroundSpacingX;
			} else if (mImageBackgroundScrollDistance <= -mImageBackgroundSpacingX / 2.0f) {
				mImageBackgroundScrollDistance += mImageBackgroundSpacingX;
			}
			break;
		case ContinuousGesturePhase.Ended:
			mGameMainController.GesturePromptGestureUsed(SceneId, TallenorGestureType.Drag);
			break;
		}
		
		return true;
	}
	
	protected override bool ProcessSceneSwipeAfterBase(SwipeGesture pSwipeGesture)
	{
		if (base.ProcessSceneSwipeAfterBase(pSwipeGesture)) {
			return true;
		}
		
		// Only swipes that start on the scene background root are handled; swipes starting on
		// anything else return false.
		GameObject backgroundObject = TallenorGlobalDefs.PickObject(mMainCamera, pSwipeGesture.StartPosition, mMainCamera.cullingMask);
		if (backgroundObject != mMainController.SceneBackgroundRootTrans.gameObject) {
			return false;
		}
		
		switch(pSwipeGesture.Direction)
		{
		case FingerGestures.SwipeDirection.Left:
		case FingerGestures.SwipeDirection.Right:
			float velocity = pSwipeGesture.Velocity;
			Vector3 screenPos = mMainCamera.WorldToScreenPoint(mBackgroundRootTrans.position);

			// Faster swipes animate quicker: the velocity over 500 is clamped to 1..3, so the time
			// lies between 1 and 3 seconds; at 1000 it is 4 - 2 = 2 seconds.
			mImageBackgroundScrollTotalTime = 4.0f - Mathf.Clamp(velocity / 500.0f, 1.0f, 3.0f);
			// Half the swipe velocity is used as a screen-space x offset for the landing point; a
			// left swipe makes it negative.
			velocity *= 0.5f;
			if (pSwipeGesture.Direction == FingerGestures.SwipeDirection.Left) {
				velocity = -velocity;
				// Each left swipe lowers the page count and each right swipe raises it, until the
				// row comes to rest.
				mImageBackgroundMaxPageCount--;
			} else {
				mImageBackgroundMaxPageCount++;
			}
			
			screenPos.x += velocity;
			
			Vector3 moveToPos = TallenorGlobalDefs.GetWorldPos(mMainCamera, screenPos, mBackgroundRootTrans.position.z);
			
			float dist = mBackgroundRootTrans.InverseTransformPoint(moveToPos).x;
			dist += mImageBackgroundScrollDistance;
			// The landing point in local x plus the offset already scrolled is rounded to a whole
			// number of pages; with spacing 2, a total of 2.9 rounds to 2, one page.
			mImageBackgroundScrollTargetDistance = Mathf.Round(dist / mImageBackgroundSpacingX) * mImageBackgroundSpacingX;
			// The target is clamped to as many pages as the net swipe count: after one right swipe
			// the bound is ±2, after two ±4, and a left swipe that cancels a right swipe clamps to
			// 0.
			float absMaxDistance = Mathf.Abs(mImageBackgroundMaxPageCount * mImageBackgroundSpacingX);
			mImageBackgroundScrollTargetDistance = Mathf.Clamp(mImageBackgroundScrollTargetDistance, -absMaxDistance, absMaxDistance);
			mImageBackgroundScrollTime = 0.0f;
			mImageBackgroundIsMoving = true;
			break;
		}
		
		return true;
	}
	
	#endregion
	
	private IEnumerator SwitchToImageMode()
	{
		// Waits for the end of the frame before any scene state changes.
		yield return new WaitForEndOfFrame();
		
		// Only when leaving camera mode does the camera background need to be turned away and
		// destroyed; on the first entry from Non it is skipped.
		bool needCleaned = (mPlayStatus == PlayStatus.CameraMode);
		Vector3 eulerAngle = Vector3.zero;
		Vector3 middleEulerAngle = Vector3.zero;
		middleEulerAngle.x = 90.0f;
		
		mPlayStatus = PlayStatus.ModeSwitch;
		mCameraSwitchButton.gameObject.SetActive(false);
		
		if (needCleaned)
		{
			// Turns the camera feed to 90 degrees, edge-on, over one second before it is
			// destroyed.
			yield return StartCoroutine(RotateBackground(mCameraBackgroundTrans, 1.0f, eulerAngle, middleEulerAngle));
			
			CleanCameraBackground();
		}
		
		// Adds the neighbouring pictures and resets the scroll state before the current picture
		// turns back from 90 degrees to flat.
		InitPreloadedImageBackground();
		yield return StartCoroutine(RotateBackground(mCurrImageBackgroundTrans, 1.0f, middleEulerAngle, eulerAngle));
		
		mImageAlbumButton.gameObject.SetActive(true);
		
		mPlayStatus = PlayStatus.ImageMode;
		
		// Set last, after the album button is shown and the status is ImageMode again.
		mModeSwitchButton.IsOn = true;	//对应的照片按钮
	}
	
	private IEnumerator SwitchToCameraMode()
	{
		yield return new WaitForEndOfFrame();
		
		// Without a camera device only an alert is shown; the status and buttons stay unchanged.
		if (!TallenorPlatformSpecialSettings.CameraDeviceIsAvailable)
		{
			yield return StartCoroutine(mPluginManager.AlertViewShow(Localization.Get("txt_prompt_title_info"), Localization.Get("txt_prompt_info_camera_not_available"),
				Localization.Get("txt_prompt_button_ok"), null, null));
			yield break;
		}
		
		// Only an image-mode start must first turn the pictures away and remove the neighbours;
		// the current picture is kept, hidden, for the way back.
		bool needCleaned = (mPlayStatus == PlayStatus.ImageMode);
		Vector3 eulerAngle = Vector3.zero;
		Vector3 middleEulerAngle = Vector3.zero;
		middleEulerAngle.x = 90.0f;
		
		mPlayStatus = PlayStatus.ModeSwitch;
		mImageAlbumButton.gameObject.SetActive(false);
		
		if (needCleaned)
		{
			yield return StartCoroutine(RotateBackground(mCurrImageBackgroundTrans, 1.0f, eulerAngle, middleEulerAngle));
			
			CleanPreloadedImageBackground();
		}
		
		InitCameraBackground();
		// Forced, so the feed opens even if only one camera exists, and the first half-turn is
		// skipped because there is no old feed to hide.
		yield return StartCoroutine(SwitchBackgroundCamera(2.0f, true));
		// The switch button only appears when both a front and a back camera name exist.
		if (CanSwitchCamera) {
			mCameraSwitchButton.gameObject.SetActive(true);
		}

		mPlayStatus = PlayStatus.CameraMode;

		mModeSwitchButton.IsOn = false;	//对应的摄像头按钮
	}
	
	private IEnumerator RotateBackground(Transform pBackgroundTrans, float pDuration, Vector3 pFromEulerAngle, Vector3 pToEulerAngle)
	{
		// The start angle is applied at once, before the first frame waits.
		pBackgroundTrans.localEulerAngles = pFromEulerAngle;
		
		float time = 0.0f;
		while (time < pDuration)
		{
			yield return new WaitForEndOfFrame();
			
			time += Time.deltaTime;
			// pFromEulerAngle is rewritten each frame, so each step lerps from the angle already
			// reached with a growing fraction, making the turn slow down near the end; only x
			// changes.
			pFromEulerAngle.x = Mathf.LerpAngle(pFromEulerAngle.x, pToEulerAngle.x, time / pDuration);
			pBackgroundTrans.localEulerAngles = pFromEulerAngle;
		}
		
		// The whole end angle is set here, because the loop turns x alone.
		pBackgroundTrans.localEulerAngles = pToEulerAngle;
	}
	
	/// <summary>
	/// True only in ImageMode or CameraMode with no store fetch, album pick, camera flip or present
	/// popup running; touch input and the daily present check both depend on it.
	/// </summary>
	private bool SceneIsIdling
	{
		get {
			if (mPlayStatus == PlayStatus.Non ||
				mPlayStatus == PlayStatus.ModeSwitch) {
				return false;
			}
			
			if (mStoreProductInfoIsProcessing ||
				mAlbumPictureIsProcessing ||
				mCameraIsSwitching ||
				mDailyPresentIsShowing) {
				return false;
			}
			
			return true;
		}
	}
	
	#region 图片背景控制

	private void InitFirstImageBackground()
	{
		Dictionary<string, TallenorAssetBundleAssetRefData<Texture2D>> dic = TallenorDressAssetManager.SharedManager.BackgroundBundleDatas;
		
		// If the dress controller gives priority names, one of them is chosen at random as the
		// first picture; otherwise a random position in the bundle dictionary is chosen.
		string[] priorityNames = TallenorDressController.SharedController.DressPriorityBackgroundNames;
		string priorityKey = null;
		if (priorityNames != null && priorityNames.Length > 0) 
		{
			priorityKey = priorityNames[UnityEngine.Random.Range(0, priorityNames.Length)];
		}
		
		// The index counts down once per entry, so the entry reached when it is 0 becomes the
		// first picture; index 2 picks the third entry.
		int randomIndex = 0;
		if (priorityKey == null) {
			randomIndex = UnityEngine.Random.Range(0, dic.Count);
		}

		LinkedListNode<TallenorAssetRefData> firstImageAssetDataNode = null;
		mImageBackgroundAssetDatas = new LinkedList<TallenorAssetRefData>();
		// Every bundle entry is linked in dictionary order, whatever is picked, so the ring holds
		// all of them.
		foreach (KeyValuePair<string, TallenorAssetBundleAssetRefData<Texture2D>> pair in dic)
		{
			LinkedListNode<TallenorAssetRefData> linkedAssetDataNode = new LinkedListNode<TallenorAssetRefData>(pair.Value);
			mImageBackgroundAssetDatas.AddLast(linkedAssetDataNode);
			if (priorityKey != null) 
			{
				if (pair.Key == priorityKey) {
					firstImageAssetDataNode = linkedAssetDataNode;
				}
			} 
			else 
			{
				if (randomIndex == 0) {
					firstImageAssetDataNode = linkedAssetDataNode;
				}
				--randomIndex;
			}
		}
		
		// Depth 0 for the current picture, while the neighbours are created at depth -1.
		SceneImageBackground imageBackground = GenerateImageBackground(sceneBackgroundObjectPrefab, firstImageAssetDataNode, 0, true);
		mCurrImageBackgroundNode = new LinkedListNode<SceneImageBackground>(imageBackground);
		mShowedImageBackgrounds = new LinkedList<SceneImageBackground>();
		mShowedImageBackgrounds.AddLast(mCurrImageBackgroundNode);
		mCurrImageBackgroundTrans = imageBackground.UiBackground.transform;
		mCurrImageBackgroundTrans.gameObject.SetActive(false);
		
		// A negative count is raised to 0, which leaves only the current picture in the row.
		if (imageBackgroundPreloadedMaxCountPreSide < 0) {
			imageBackgroundPreloadedMaxCountPreSide = 0;
		}
		// The spacing is set here, before InitPreloadedImageBackground uses it for the limits and
		// positions.
		mImageBackgroundSpacingX = 2.0f;
	}
	
	private void InitPreloadedImageBackground()
	{
		TallenorGlobalDefs.NormalizeUITextureUVRect(mCurrImageBackgroundNode.Value.UiBackground, false);
		mCurrImageBackgroundTrans.gameObject.SetActive(true);
		
		Vector3 localPos = mCurrImageBackgroundTrans.localPosition;
		// The limits lie one page beyond the outermost picture on each side, pulled in by 0.0005.
		mFirstImageBackgroundLimitPosX = localPos.x - mImageBackgroundSpacingX * (imageBackgroundPreloadedMaxCountPreSide + 1) + 0.0005f;
		mLastImageBackgroundLimitPosX = localPos.x + mImageBackgroundSpacingX * (imageBackgroundPreloadedMaxCountPreSide + 1) - 0.0005f;
		
		for (int i = 0; i < imageBackgroundPreloadedMaxCountPreSide; ++i)
		{
			// Each new left picture uses the asset before the current first one, so the row
			// extends leftward through the ring, wrapping to the last asset.
			LinkedListNode<TallenorAssetRefData> linkedNode = GetPrevImageAssetDataNode(mShowedImageBackgrounds.First.Value.LinkedAssetDataNode);
			
			SceneImageBackground imageBackground = GenerateImageBackground(sceneBackgroundObjectPrefab, linkedNode, -1, true);
			
			localPos.x -= mImageBackgroundSpacingX;
			imageBackground.UiBackground.transform.localPosition = localPos;
			mShowedImageBackgrounds.AddFirst(new LinkedListNode<SceneImageBackground>(imageBackground));
		}
		
		// The position is taken from the current picture again so the right side starts from the
		// centre, not from the last left picture.
		localPos = mCurrImageBackgroundTrans.localPosition;
		for (int i = 0; i < imageBackgroundPreloadedMaxCountPreSide; ++i)
		{
			LinkedListNode<TallenorAssetRefData> linkedNode = GetNextImageAssetDataNode(mShowedImageBackgrounds.Last.Value.LinkedAssetDataNode);
			
			SceneImageBackground imageBackground = GenerateImageBackground(sceneBackgroundObjectPrefab, linkedNode, -1, true);
			
			localPos.x += mImageBackgroundSpacingX;
			imageBackground.UiBackground.transform.localPosition = localPos;
			mShowedImageBackgrounds.AddLast(new LinkedListNode<SceneImageBackground>(imageBackground));
		}
		
		// Clears any scroll left from earlier image mode use, so a return from camera mode starts
		// at rest.
		mImageBackgroundScrollTime = 0.0f;
		mImageBackgroundScrollTargetDistance = 0.0f;
		mImageBackgroundScrollDistance = 0.0f;
		mImageBackgroundMaxPageCount = 0;
	}
	
	//camera mode时第一次开始时也会调用
	private void CleanPreloadedImageBackground()
	{
		// Removes every neighbour but keeps the current node, so the asset shown in the middle
		// returns next time image mode starts.
		if (mShowedImageBackgrounds != null)
		{
			LinkedListNode<SceneImageBackground> current = mShowedImageBackgrounds.First;
			
			while (current != null)
			{
				// The current node is skipped, not removed, and its object stays alive.
				if (current == mCurrImageBackgroundNode) {
					current = current.Next;
					continue;
				}
				
				SceneImageBackground imageBackground = current.Value;
				imageBackground.CleanBackground();
				if (imageBackground.UiBackground != null) {
					Destroy(imageBackground.UiBackground.gameObject);
				}
				
				LinkedListNode<SceneImageBackground> node = current;
				current = current.Next;
				mShowedImageBackgrounds.Remove(node);
			}
			
			// The kept current picture is hidden so it does not show behind the camera feed.
			mCurrImageBackgroundTrans.gameObject.SetActive(false);
		}
	}
	
	private void CleanImageBackground()
	{
		if (mShowedImageBackgrounds != null)
		{
			// Unlike CleanPreloadedImageBackground, this destroys every picture including the
			// current one and drops the list.
			for (LinkedListNode<SceneImageBackground> current = mShowedImageBackgrounds.First; current != null; current = current.Next)
			{
				SceneImageBackground imageBackground = current.Value;
				imageBackground.CleanBackground();
				if (imageBackground.UiBackground != null) {
					Destroy(imageBackground.UiBackground.gameObject);
				}
			}
			mShowedImageBackgrounds.Clear();
			// Setting the list to null makes later calls of both clean methods do nothing.
			mShowedImageBackgrounds = null;
		}
	}
	
	private SceneImageBackground GenerateImageBackground(GameObject pPrefab, LinkedListNode<TallenorAssetRefData> pAssetDataNode, int pDepth, bool pNormalizeScale)
	{
		// pNormalizeScale is not used in this method.
		UITexture uiTexture = GenerateBackgroundUiTexture(pPrefab, pDepth);
		
		return new SceneImageBackground(uiTexture, pAssetDataNode);
	}
	
	private void MoveImageBackground(Vector3 pDeltaPos)
	{
		// Every picture moves by the same delta first; the loops below then reuse any that went
		// past a limit.
		for (LinkedListNode<SceneImageBackground> current = mShowedImageBackgrounds.First; current != null; current = current.Next) {
			current.Value.UiBackground.transform.localPosition += pDeltaPos;
		}

		Vector3 localPos = mShowedImageBackgrounds.First.Value.UiBackground.transform.localPosition;
		// A picture past the left limit is moved to the right end one spacing after the last
		// picture and shows the asset after that picture's asset; the loop repeats for fast moves
		// that pass more than one.
		while (localPos.x < mFirstImageBackgroundLimitPosX)
		{
			LinkedListNode<SceneImageBackground> firstNode = mShowedImageBackgrounds.First;
			mShowedImageBackgrounds.RemoveFirst();
			// If the list had one picture, it is placed relative to itself.
			SceneImageBackground newLastImageBackground = (mShowedImageBackgrounds.Last != null ? mShowedImageBackgrounds.Last.Value : firstNode.Value);
			Vector3 newLocalPos = newLastImageBackground.UiBackground.transform.localPosition;
			newLocalPos.x += mImageBackgroundSpacingX;
			firstNode.Value.SwitchLinkedAssetDataNode(GetNextImageAssetDataNode(newLastImageBackground.LinkedAssetDataNode));
			firstNode.Value.UiBackground.transform.localPosition = newLocalPos;
			mShowedImageBackgrounds.AddLast(firstNode);
			// When the row shifts, the middle picture also changes by one, so the current node
			// follows to its right neighbour.
			if (mCurrImageBackgroundNode.Next != null) {
				mCurrImageBackgroundNode = mCurrImageBackgroundNode.Next;
				mCurrImageBackgroundTrans = mCurrImageBackgroundNode.Value.UiBackground.transform;
			}
			
			localPos = mShowedImageBackgrounds.First.Value.UiBackground.transform.localPosition;
		}
		
		localPos = mShowedImageBackgrounds.Last.Value.UiBackground.transform.localPosition;
		// Mirror of the loop above for pictures pushed past the right limit: moved to the left end
		// with the previous asset.
		while (localPos.x > mLastImageBackgroundLimitPosX)
		{
			LinkedListNode<SceneImageBackground> lastNode = mShowedImageBackgrounds.Last;
			mShowedImageBackgrounds.RemoveLast();
			SceneImageBackground newFirstImageBackground = (mShowedImageBackgrounds.First != null ? mShowedImageBackgrounds.First.Value : lastNode.Value);
			Vector3 newLocalPos = newFirstImageBackground.UiBackground.transform.localPosition;
			newLocalPos.x -= mImageBackgroundSpacingX;
			lastNode.Value.SwitchLinkedAssetDataNode(GetPrevImageAssetDataNode(newFirstImageBackground.LinkedAssetDataNode));
			lastNode.Value.UiBackground.transform.localPosition = newLocalPos;
			mShowedImageBackgrounds.AddFirst(lastNode);
			if (mCurrImageBackgroundNode.Previous != null) {
				mCurrImageBackgroundNode = mCurrImageBackgroundNode.Previous;
				mCurrImageBackgroundTrans = mCurrImageBackgroundNode.Value.UiBackground.transform;
			}
			
			localPos = mShowedImageBackgrounds.Last.Value.UiBackground.transform.localPosition;
		}
	}
	
	private LinkedListNode<TallenorAssetRefData> GetNextImageAssetDataNode(LinkedListNode<TallenorAssetRefData> pAssetDataNode)
	{
		// The asset list is treated as a ring: after the last asset comes the first.
		if (pAssetDataNode.Next == null) {
			return mImageBackgroundAssetDatas.First;
		}
		
		return pAssetDataNode.Next;
	}
	
	private LinkedListNode<TallenorAssetRefData> GetPrevImageAssetDataNode(LinkedListNode<TallenorAssetRefData> pAssetDataNode)
	{
		// Before the first asset comes the last.
		if (pAssetDataNode.Previous == null) {
			return mImageBackgroundAssetDatas.Last;
		}
		
		return pAssetDataNode.Previous;
	}
	
	private void ImageBackgroundPickedFromPhotoAlbum(TallenorTextureRefData pTextureData)
	{
		if (pTextureData != null)
		{
			SceneImageBackground imageBackground = null;
			// Pictures left of the current one are shifted one asset forward before the insert, so
			// each keeps matching its right neighbour: with n = 1, the left one moves from the
			// asset before the old current to the old current's asset, the one just before the new
			// picture.
			for (LinkedListNode<SceneImageBackground> current = mShowedImageBackgrounds.First; current != mCurrImageBackgroundNode; current = current.Next) {
				imageBackground = current.Value;
				imageBackground.SwitchLinkedAssetDataNode(GetNextImageAssetDataNode(imageBackground.LinkedAssetDataNode));
			}
			
			imageBackground = mCurrImageBackgroundNode.Value;
			LinkedListNode<TallenorAssetRefData> newLinkedDataNode = new LinkedListNode<TallenorAssetRefData>(pTextureData);
			// The picked texture joins the ring right after the current asset, so scrolling later
			// passes it among the bundle pictures.
			mImageBackgroundAssetDatas.AddAfter(imageBackground.LinkedAssetDataNode, newLinkedDataNode);
			imageBackground.SwitchLinkedAssetDataNode(newLinkedDataNode);
		}
		
		// Cleared even when no picture was picked, so input is not left blocked.
		mAlbumPictureIsProcessing = false;
	}
	
	#endregion
	
	#region 摄像头背景控制

	protected void InitCameraBackground()
	{
		mCameraBackground = GenerateBackgroundUiTexture(sceneBackgroundObjectPrefab, 0);
		mCameraBackgroundTrans = mCameraBackground.transform;
		
		mCurrWebCamTexture = null;
		mNextWebCamTexture = null;
		// Starts as the front camera when a back camera name exists, because the forced first
		// switch inverts it and so opens the back camera; with no back camera it opens the front
		// one.
		mCurrIsForeCamera = (mPluginManager.BackWebCamDeviceName != null);	//背景贴图默认为后摄像头，当没有后置摄像头时应强制从前摄像头开始
		// Forces UpdateCameraBackgroundTextureDirection to apply the orientation again on the next
		// frame.
		mCurrScreenOrientation = 0;
	}
	
	protected void CleanCameraBackground()
	{
		if (mCameraBackground != null)
		{
			Destroy(mCameraBackground.gameObject);
			mCameraBackground = null;
			mCameraBackgroundTrans = null;
		}
		
		// Both textures are stopped before being destroyed so neither device keeps running.
		if (mCurrWebCamTexture != null)
		{
			mCurrWebCamTexture.Stop();
			Destroy(mCurrWebCamTexture);
			mCurrWebCamTexture = null;
		}
		
		if (mNextWebCamTexture != null)
		{
			mNextWebCamTexture.Stop();
			Destroy(mNextWebCamTexture);
			mNextWebCamTexture = null;
		}
	}
	
	private bool CanSwitchCamera
	{
		get {
			// Switching needs a non-empty name for both the back and the front camera.
			return !string.IsNullOrEmpty(mPluginManager.BackWebCamDeviceName) && !string.IsNullOrEmpty(mPluginManager.ForeWebCamDeviceName);
		}
	}
	
	private IEnumerator SwitchBackgroundCamera(float pDuration, bool pIsForced = false)
	{
		// Set even when no switch can happen, and cleared at the end in that case too.
		mCameraIsSwitching = true;
		if (CanSwitchCamera || pIsForced)
		{
			Vector3 eulerAngle = Vector3.zero;
			Vector3 targetEulerAngle = Vector3.zero;
			Vector3 middleEulerAngle = Vector3.zero;
			middleEulerAngle.x = 90.0f;
			// The front camera is shown at 180 degrees around x and the back camera at 0, so a
			// flip turns through 90 degrees from one side to the other.
			if (mCurrIsForeCamera) {
				eulerAngle.x = 180.0f;
			} else {
				targetEulerAngle.x = 180.0f;
			}
			
			// On a forced start there is no current feed, so the pause, the first half-turn and
			// the teardown are skipped.
			if (!pIsForced) {
				//立即停掉画面终止通信，防止出现画面矫正的时候画面继续刷新。
				if (mCurrWebCamTexture != null)
				{
					// Pausing freezes the picture during the first half-turn.
					mCurrWebCamTexture.Pause();	//[Android & iOS] Pauses the camera.
				}
				yield return StartCoroutine(RotateBackground(mCameraBackgroundTrans, pDuration/2, eulerAngle, middleEulerAngle));
				
				//切换时先将当前贴图去除，否则前后两个界面同时显示，会导致异常
				mCameraBackground.mainTexture = null;
				
				// The old device is stopped only after the texture is removed from the UI texture,
				// so the UI never draws a stopped or destroyed texture.
				if (mCurrWebCamTexture != null)
				{
					mCurrWebCamTexture.Stop();	//[Android & iOS] Stops the camera.
					Destroy(mCurrWebCamTexture);
					mCurrWebCamTexture = null;
				}
			}
			
			// Prepares the other camera than the one on screen; the loop below polls the ready
			// flag because that coroutine is not yielded on.
			StartCoroutine(PrepareNextWebCamTexture(!mCurrIsForeCamera));
			while(!mNextWebCameraTextureIsReady) {
				yield return new WaitForEndOfFrame();
			}
			
			// Reset so the next frame applies orientation and mirroring for the new camera.
			mCurrScreenOrientation = 0;
			// Inverted only after the new texture is ready, so the shader and the mirroring use
			// the new camera.
			mCurrIsForeCamera = !mCurrIsForeCamera;
			
			mCurrWebCamTexture = mNextWebCamTexture;
			// Each camera side has its own shader.
			mCameraBackground.shader = mCurrIsForeCamera ? frontCameraShader : backCameraShader;
			if (mCurrWebCamTexture != null) {
				mCameraBackground.mainTexture = mCurrWebCamTexture;
				TallenorGlobalDefs.NormalizeUITextureUVRect(mCameraBackground, true);
			}
			
			// The second half-turn shows the new feed, turning to 180 degrees for the front camera
			// or 0 for the back one.
			yield return StartCoroutine(RotateBackground(mCameraBackgroundTrans, pDuration/2, middleEulerAngle, targetEulerAngle));
		}
		mCameraIsSwitching = false;
	}
	
	private void UpdateCameraBackgroundTextureDirection()
	{
		if (mCameraBackground == null) {
			return;
		}
		
		// Only an orientation change triggers a new scale, so the scale is not rewritten every
		// frame.
		if (mCurrScreenOrientation == Screen.orientation) {
			return;
		}
		mCurrScreenOrientation = Screen.orientation;
		
		Debug.Log("DeviceOrientation: " + Input.deviceOrientation + ", ScreenOrientation: " + Screen.orientation);
		
		Vector3 scaleVec = mCameraBackground.transform.localScale;
		// LandscapeRight negates both axes, turning the feed 180 degrees; any other orientation
		// uses positive scale.
		if (mCurrScreenOrientation == ScreenOrientation.LandscapeRight) {
			scaleVec.x = -Mathf.Abs(scaleVec.x);
			scaleVec.y = -Mathf.Abs(scaleVec.y);
		} else {	//ScreenOrientation.LandscapeLeft
			scaleVec.x = Mathf.Abs(scaleVec.x);
			scaleVec.y = Mathf.Abs(scaleVec.y);
		}
		//摄像头显示结果翻转设置
		if (mCurrIsForeCamera && mPluginManager.FrontFacingCameraIsReversed || 
			!mCurrIsForeCamera && mPluginManager.BackFacingCameraIsReversed)
		{
			// A camera marked as reversed in the plugin manager gets both axes negated again, so a
			// reversed camera in LandscapeRight ends with positive scale.
			scaleVec.x = -scaleVec.x;
			scaleVec.y = -scaleVec.y;
		}
		
		// Writes the whole scale once, after both flips are worked out.
		mCameraBackground.transform.localScale = scaleVec;
	}

	private IEnumerator PrepareNextWebCamTexture(bool pIsForeCamera)
	{
		mNextWebCameraTextureIsReady = false;
		mNextWebCamTexture = null;
		
		// The device name comes from the plugin manager; an empty or null name creates no texture,
		// and the ready flag is still set.
		string webCamDeviceName = pIsForeCamera ? mPluginManager.ForeWebCamDeviceName : mPluginManager.BackWebCamDeviceName;
		if (!string.IsNullOrEmpty(webCamDeviceName))
		{
			float textureRatio = mPluginManager.ScreenshotScaleRatio;
			
			// The requested size is the screen size times the screenshot scale ratio, truncated to
			// whole pixels.
			int textureWidth = (int)(Screen.width * textureRatio);
			int textureHeight = (int)(Screen.height * textureRatio);
			int textureFPS = 12;
			mNextWebCamTexture = new WebCamTexture(webCamDeviceName, textureWidth, textureHeight, textureFPS);
			Debug.LogWarning("WebCamTexture: fore-" + webCamDeviceName + "(" + pIsForeCamera + "), (" + textureWidth + ", " + textureHeight + "), fps-" + textureFPS);
		}
		
		// After Play, the loop waits until the texture reports at least 64 pixels on each side,
		// because the later UV normalization needs the real feed size.
		if (mNextWebCamTexture != null)
		{
			mNextWebCamTexture.Play();
			
			//如果是由于其它原因已经完成播放，但我们的后续处理需要后摄像头贴图宽高至少64，所以这里等待所有真正初始化完成
			while (mNextWebCamTexture.width < 64 || mNextWebCamTexture.height < 64) {
				yield return new WaitForEndOfFrame();
			}
		}
		
		// Set last, and also when no texture was created, so SwitchBackgroundCamera's wait always
		// ends.
		mNextWebCameraTextureIsReady = true;
	}
	
	#endregion

	private IEnumerator WantToTtai()
	{
		if (!mData.InvitationHasRemainingTimes)
		{
			// The status is saved and set to ModeSwitch so SceneIsIdling blocks input while the
			// alert and store run.
			PlayStatus lastStatus = mPlayStatus;
			mPlayStatus = PlayStatus.ModeSwitch;
			
			bool wantToEnterStore = false;
			GamePluginManager pluginManager = GamePluginManager.ShareManager;
			// The callback receives true when the other button is pressed, so only the first
			// button leads to the store.
			yield return StartCoroutine(pluginManager.AlertViewShow(Localization.Get("txt_prompt_title_info"), Localization.Get("txt_prompt_info_no_invitation"),
				Localization.Get("txt_prompt_button_yes"), Localization.Get("txt_prompt_button_no"), (bool pOtherClicked) => { wantToEnterStore = !pOtherClicked; }));
			if (wantToEnterStore)
			{
				// The status is restored in the store callback, so input stays blocked until the
				// store flow calls back.
				yield return StartCoroutine(UpdateProductInfosAndEnterStore(() => {
					mPlayStatus = lastStatus;
				}));
			}
			else
			{
				mPlayStatus = lastStatus;
			}
		}
		else
		{
			// With invitations remaining, the scene switches to the Ttai scene at once.
			mGameMainController.WillSwitchNextScene(GameSceneId.Ttai);
			PlayEnd();
		}
	}

	private void OnPresentPopupClosed()
	{
		// Saves the present date and record when the popup closes, then refreshes the count,
		// because the popup may have changed it.
		mData.DailyPresentSaveDate();
		mData.SaveRecord();
		
		UpdateInvitationTimesLabel();
		
		// Clearing the showing flag lets SceneIsIdling allow input again.
		mInvitationPresent = null;
		mDailyPresentIsShowing = false;
	}
	
	private void CheckDailyPresentAndSwitchToPlayStatus()
	{
		if (mDailyPresentIsShowing) {
			return;
		}
		
		// The controller flag is cleared at once, so the check runs at most once per request even
		// if it returns early below.
		if (!mGameMainController.ShouldCheckDailyPresent) {
			return;
		}
		mGameMainController.ShouldCheckDailyPresent = false;
		
		// When invitations are unlimited, no present is given.
		if (mData.InvitationTimesLimitationIsReleased) {
			return;
		}

		int presentDays = mData.DailyPresentIntervalDays;
		// A 0 day interval saves today's date without showing the popup.
		if (presentDays == 0) {
			mData.DailyPresentSaveDate();
			mData.SaveRecord();
			return;
		}
		
		// Instantiate returns Object, so a failed cast yields null and the popup is skipped.
		GameObject invitationPresentObject = Instantiate(dailyPresentInvitationObjectPrefab) as GameObject;
		// The popup needs the invitation count label as its anchor, so it is also skipped without
		// that label.
		if (invitationPresentObject != null && mInvitationTimesLabel != null)
		{
			mInvitationPresent = invitationPresentObject.GetComponent<GameInvitationPresent>();
			mDailyPresentIsShowing = true;
			
			Vector3 invitationGLPos = mInvitationTimesLabel.transform.localPosition + new Vector3(-76.0f, -50.0f, 0.0f);
			// Turns an offset in the label's local space into a world position relative to the
			// label's root.
			invitationGLPos = mInvitationTimesLabel.transform.TransformPoint(invitationGLPos) - mInvitationTimesLabel.transform.root.position;
			// Any positive interval gives one invitation; a negative interval is passed through
			// unchanged.
			StartCoroutine(mInvitationPresent.PresentInvitation((presentDays > 0 ? 1 : presentDays), invitationGLPos, OnPresentPopupClosed));
		}
	}
	
	private void UpdateInvitationTimesLabel()
	{
		int invitationTimes = mData.InvitationRemainingTimes;
		// Counts above 99 show 99+ and below -99 show -99+, so 150 shows 99+ and -120 shows -99+.
		if (invitationTimes > 99) {
			mInvitationTimesLabel.text = "99+";
		} else if (invitationTimes < -99) {
			mInvitationTimesLabel.text = "-99+";
		} else {
			mInvitationTimesLabel.text = invitationTimes.ToString();
		}
	}
}
