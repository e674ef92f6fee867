/*
 * Serves as the abstract base for photo scenes that own UI, content and background. It shows the
 * shared character in photo poses and lets the player move it with a one-finger drag, scale it
 * with a pinch around a fixed point, and rotate it with a two-finger drag. The MainController
 * setter caches the character transforms, and content setup and the gestures depend on that cache.
 * The character root's position and scale are recorded at init and restored on resume. HUD clicks
 * are handled for back, screenshot and the effect toggle, and subclasses add button setup and
 * further click cases. While a screenshot capture is running, scene touch and UI input are refused
 * and back is routed to the capture.
 */
using UnityEngine;

public abstract class GamePhotoSceneManagerBase : GameSceneManagerBase {
    /// <summary>
    /// Resources path of the capture prefab that is instantiated when the Shoot button is clicked.
    /// </summary>
    public string screenshotCaptureObjectPrefabName = "common_screenshot_capture";

    private Transform mCharacterRootTrans;
    private Transform mCharacterTrans;
    private TallenorRoleIdleAnimationPlayer mCharacterIdleAnimPlayer;
    /// <summary>
    /// Chooses which effect the next Photo_Effect click shows; PlayStart sets it true, so the first
    /// click shows the suit effect.
    /// </summary>
    private bool mIsDressedEffectIsShowed;

    private GameScreenshotCapture mGameScreenshotCapture;
    /// <summary>
    /// True from capture creation until OnScreenshotProcessFinished; AllowSceneTouch and
    /// AllowUITouch both return false while it is set.
    /// </summary>
    private bool mScreenshotIsProcessing;

    /// <summary>
    /// Drag anchor: the world point under the finger, and its offset from the character root so the
    /// grabbed spot stays under the finger. Pinch reuses these fields for its scale pivot.
    /// </summary>
    protected Vector3 mHitPointPos;
    protected Vector3 mHitPointOffset;
    protected bool mIsDragCharacter = false;
    /// <summary>
    /// Captured in RecordInitSceneInfos and written back in ResumeInitSceneInfos, undoing any drag
    /// or pinch.
    /// </summary>
    private Vector3 mCharacterRootOriginPos;
    private Vector3 mCharacterRootOriginScale;

    /// <summary>
    /// 以下模块展示 “移动背景形象提示”
    /// </summary>
    protected GameObject mMoveBackgroundTips;
    
    public override ITallenorSceneManagerController MainController {
        set {
            // The caches are filled only when the base setter leaves a game controller;
            // InitContent and the gesture handlers dereference them.
            base.MainController = value;
            if (mGameMainController != null) {
                mCharacterRootTrans = mGameMainController.SceneCharacterRootTrans;
                mCharacterTrans = mGameMainController.SceneCharacterTrans;
                mCharacterIdleAnimPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
            }
        }
    }

    protected override void InitSceneElementTypes() {
        base.InitSceneElementTypes();
        mOwnedSceneElementTypes |= TallenorSceneManagerBase.SceneElementType.UI
            | TallenorSceneManagerBase.SceneElementType.Content
            | TallenorSceneManagerBase.SceneElementType.Background;
    }

    protected override void InitContent() {
        base.InitContent();

        // Activates the root and the character, then restarts idle animation with the photo-pose
        // data.
        mCharacterRootTrans.gameObject.SetActive(true);
        mCharacterTrans.gameObject.SetActive(true);
        mCharacterIdleAnimPlayer.enabled = true;
        mCharacterIdleAnimPlayer.UpdateAnimationDatas(GameData.SharedData.CharacterPhotoPoseAnimPlayerData);
    }
    
    /// <summary>
    /// Each step is null-checked because the caches stay null if the controller was never set; the
    /// parts are disabled in the reverse order of InitContent.
    /// </summary>
    protected override void CleanContent() {
        if (mCharacterIdleAnimPlayer != null) {
            mCharacterIdleAnimPlayer.enabled = false;
        }

        if (mCharacterTrans != null) {
            mCharacterTrans.gameObject.SetActive(false);
        }

        if (mCharacterRootTrans != null) {
            mCharacterRootTrans.gameObject.SetActive(false);
        }

        base.CleanContent();
    }
    
    protected override void InitUI() {
        base.InitUI();

        // 读取“移动背景形象提示”。
        mMoveBackgroundTips = GameObject.FindWithTag("Tips_MoveBackground");
        // GetInt returns 0 for a missing key, so the tip stays visible unless 1 has been stored.
        int moveBackgroundFlag = PlayerPrefs.GetInt("moveBackgroundTip");
        if (moveBackgroundFlag == 1)
        {
            mMoveBackgroundTips.SetActive(false);
        }

        // Every sprite and switch button gets the shared handlers, then goes to the subclass's
        // InitHudButtonSettings.
        GameUISpriteIDButton[] sBtns = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton sBtn in sBtns) {
            sBtn.onWidgetClicked += OnSpriteButtonClicked;
            sBtn.onWidgetPressed += OnSpriteButtonPressed;
            InitHudButtonSettings(sBtn);
        }

        GameUISwitchSpriteIDButton[] switchBtns = mUiRootTrans.GetComponentsInChildren<GameUISwitchSpriteIDButton>();
        foreach (GameUISwitchSpriteIDButton switchBtn in switchBtns) {
            switchBtn.onWidgetClicked += OnSwitchSpriteButtonClicked;
            switchBtn.onWidgetPressed += OnSwitchSpriteButtonPressed;
            InitHudButtonSettings(switchBtn);
        }

        // Resets the gesture prompt icons for exactly the three gestures this scene enables.
        mGameMainController.GesturePromptResetIcons(SceneId, new TallenorGestureType[] { TallenorGestureType.Drag, TallenorGestureType.TwoFingerDrag, TallenorGestureType.Pinch });
    }

    protected override void RecordInitSceneInfos() {
        base.RecordInitSceneInfos();

        mCharacterRootOriginPos = mCharacterRootTrans.localPosition;
        mCharacterRootOriginScale = mCharacterRootTrans.localScale;
    }
    protected override void ResumeInitSceneInfos() {
        if (mCharacterRootTrans != null) {
            mCharacterRootTrans.localPosition = mCharacterRootOriginPos;
            mCharacterRootTrans.localScale = mCharacterRootOriginScale;
        }

        base.ResumeInitSceneInfos();
    }

    protected override void PlayStart() {
        base.PlayStart();
        
        mIsDressedEffectIsShowed = true;
    }

    protected abstract void InitHudButtonSettings(IGameUIButtonIdentifier pButton);
    
    public override bool ProcessBackEvent() {
        if( base.ProcessBackEvent() ) {
            return true;
        }
        
        // While a capture is active, back is always consumed and forwarded to the capture if it
        // still exists.
        if (mScreenshotIsProcessing) {
            if (mGameScreenshotCapture != null) {
                mGameScreenshotCapture.ProcessBackEvent();
            }
            return true;
        }
        
        // Both remaining paths return false: outside a screenshot, back is left unhandled here.
        if (mSceneStatus != TallenorSceneManagerBase.SceneStatus.ScenePlay ) {
            return false;
        }

        return false;
    }

    protected override void InitSceneGestureTypes() {
        base.InitSceneGestureTypes();

        // Adds drag, pinch and two-finger drag to the base's gesture set.
        mValidGestureTypes |= TallenorGestureType.Drag | TallenorGestureType.Pinch | TallenorGestureType.TwoFingerDrag;
    }
    
    protected override void InitSceneGestureMaps() {
        base.InitSceneGestureMaps();

        // Lists TwoFingerDrag as inferior to Pinch in the base's map.
        mInferiorityGestureMaps.Add(TallenorGestureType.Pinch, new TallenorGestureType[] { TallenorGestureType.TwoFingerDrag });
    }

    /// <summary>
    /// Returns mIsDragCharacter, so a drag that did not start on the character root falls through
    /// as unhandled. The flag keeps its value after Ended until the next Started.
    /// </summary>
    protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture) {
        if (base.ProcessSceneDragAfterBase(pDragGesture)) {
            return true;
        }

        switch (pDragGesture.Phase) {
            case ContinuousGesturePhase.Started: {
                //拖动角色
                GameObject obj = TallenorGlobalDefs.PickObject(mMainCamera, pDragGesture.Position, mMainCamera.cullingMask);
                // Only a hit on the root object itself starts a character drag.
                mIsDragCharacter = obj == mCharacterRootTrans.gameObject;
                if (mIsDragCharacter) {
                    mHitPointPos = TallenorGlobalDefs.GetWorldPos(mMainCamera, pDragGesture.Position, mContentRootTrans.position.z);
                    // Example: hit at (2,1) with the root at (1,0) gives offset (1,1); the finger
                    // moving to (3,1) puts the root at (2,0).
                    mHitPointOffset = mHitPointPos - mCharacterRootTrans.position;
                }
                break;
            }
            case ContinuousGesturePhase.Updated: {
                if (mIsDragCharacter)
                {
                    mCharacterRootTrans.position = TallenorGlobalDefs.GetWorldPos(mMainCamera, pDragGesture.Position, mContentRootTrans.position.z) - mHitPointOffset;
                }
                break;
            }
            case ContinuousGesturePhase.Ended: {
                if (mIsDragCharacter)
                {
                    mGameMainController.GesturePromptGestureUsed(SceneId, TallenorGestureType.Drag);
                }
                break;
            }
        }

        return mIsDragCharacter;
    }

    protected override bool ProcessScenePinchAfterBase(PinchGesture pPinchGesture) {
        if (base.ProcessScenePinchAfterBase(pPinchGesture)) {
            return true;
        }
        
        switch (pPinchGesture.Phase) {
            case ContinuousGesturePhase.Started: {
                // The pivot's x is replaced by the content root's x, so scaling stays centred
                // horizontally on the content.
                mHitPointPos = TallenorGlobalDefs.GetWorldPos(mMainCamera, pPinchGesture.Position, mCharacterRootTrans.position.z);
                mHitPointPos.x = mContentRootTrans.position.x;
                mHitPointOffset = mHitPointPos - mCharacterRootTrans.position;
                break;
            }
            case ContinuousGesturePhase.Updated: {
                // Factor 1 + delta*0.008, clamped to [0.5, max ratio]. Example: scale 1 with delta
                // 25 gives 1.2.
                float newScale = Mathf.Clamp(mCharacterRootTrans.localScale.x * (1 + pPinchGesture.Delta * 0.008f), 0.5f, mGameMainController.SceneContentScaleMaxRatio);
                // The offset scales by the same ratio, so the pivot stays fixed. Example: offset
                // (0,2,0) at a 1.2 ratio becomes (0,2.4,0), and the root is placed at pivot minus
                // that.
                mHitPointOffset *= newScale / mCharacterRootTrans.localScale.x;
                mCharacterRootTrans.localScale = Vector3.one * newScale;
                mCharacterRootTrans.position = mHitPointPos - mHitPointOffset;
                break;
            }
            case ContinuousGesturePhase.Ended: {
                mGameMainController.GesturePromptGestureUsed(SceneId, TallenorGestureType.Pinch);
                break;
            }
        }
        
        // A pinch is always reported as handled once the base has passed on it.
        return true;
    }

    protected override bool ProcessSceneTwoFingerDragAfterBase(DragGesture pDragGesture) {
        if (base.ProcessSceneTwoFingerDragAfterBase(pDragGesture)) {
            return true;
        }
        switch (pDragGesture.Phase) {
            case ContinuousGesturePhase.Updated: {
                // Rotates the character, not the root, around Y by minus the horizontal finger
                // movement, so position and scale are unaffected.
                mCharacterTrans.Rotate(0, -pDragGesture.DeltaMove.x, 0);
                break;
            }
            case ContinuousGesturePhase.Ended: {
                mGameMainController.GesturePromptGestureUsed(SceneId, TallenorGestureType.TwoFingerDrag);
                break;
            }
        }
        
        return true;
    }
    
    protected override bool AllowSceneTouch {
        get {
            // Scene gestures are blocked outside ScenePlay and during a screenshot.
            if (mSceneStatus != TallenorSceneManagerBase.SceneStatus.ScenePlay || mScreenshotIsProcessing) {
                return false;
            }
            
            return base.AllowSceneTouch;
        }
    }

    /// <summary>
    /// Adds the prefab under the background root and returns null if either the object or its
    /// UITexture is missing. Otherwise it clears the texture and sets a 2x2 size at the given
    /// depth, for the caller to fill in.
    /// </summary>
    protected UITexture GenerateBackgroundUiTexture(GameObject pPrefab, int pDepth) {
        GameObject bgObj = TallenorGlobalDefs.AddChild(mBackgroundRootTrans.gameObject, pPrefab);
        if (!bgObj) {
            return null;
        }
        UITexture bgTexture = bgObj.GetComponent<UITexture>();
        if (!bgTexture) {
            return null;
        }
        bgTexture.mainTexture = null;
        bgTexture.depth = pDepth;
        bgTexture.width = 2;
        bgTexture.height = 2;

        return bgTexture;
    }
    
    
    /** UI触发事件-Start */
    #region UI触发事件
    protected override bool AllowUITouch {
        get {
            // UI input follows the same rule as scene touch.
            if (mSceneStatus != TallenorSceneManagerBase.SceneStatus.ScenePlay || mScreenshotIsProcessing) {
                return false;
            }
            
            return base.AllowUITouch;
        }
    }
    
    /// <summary>
    /// Only buttons implementing IGameUIButtonIdentifier reach ProcessHudButtonClick; others are
    /// ignored.
    /// </summary>
    private void OnSpriteButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton) {
        if (!AllowUITouch) {
            return;
        }

        if (pButton is IGameUIButtonIdentifier) {
            ProcessHudButtonClick((IGameUIButtonIdentifier)pButton);
        }
    }
    private void OnSpriteButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown) {
        if (!AllowUITouch) {
            return;
        }

        pButton.Pressed = pIsDown;
    }
    
    private void OnSwitchSpriteButtonClicked(TallenorUIWidget<TallenorUISwitchSpriteButtonData> pButton) {
        if (!AllowUITouch) {
            return;
        }
        
        if (pButton is IGameUIButtonIdentifier) {
            ProcessHudButtonClick((IGameUIButtonIdentifier)pButton);
        }
    }
    private void OnSwitchSpriteButtonPressed(TallenorUIWidget<TallenorUISwitchSpriteButtonData> pButton, bool pIsDown) {
        if (!AllowUITouch) {
            return;
        }
        
        pButton.Pressed = pIsDown;
    }

    /// <summary>
    /// Returns true for the ids handled here and false otherwise, so an override can call it and
    /// then handle the rest.
    /// </summary>
    protected virtual bool ProcessHudButtonClick(IGameUIButtonIdentifier pButton) {
        switch (pButton.ButtonId) {
            case GameButtonId.Common_Back: {
                mGameMainController.WillSwitchNextScene(GameSceneId.Dress);
                PlayEnd();
                break;
            }
            case GameButtonId.Common_Shoot: {
                // Only one capture at a time: a second Shoot while one exists does nothing.
                if (mGameScreenshotCapture != null) {
                    break;
                }

                GameObject obj = Instantiate(Resources.Load(screenshotCaptureObjectPrefabName)) as GameObject;
                if (obj != null) {
                    mGameScreenshotCapture = obj.GetComponent<GameScreenshotCapture>();
                    mGameScreenshotCapture.onScreenshotProcessFinished += OnScreenshotProcessFinished;
                    // Input is locked only when the prefab actually instantiated.
                    mScreenshotIsProcessing = true;
                }
                break;
            }
            case GameButtonId.Photo_Effect: {
                if (mIsDressedEffectIsShowed) {
                    TallenorDressController.SharedController.DressShowPhotoSuitEffect();
                } else {
                    TallenorDressController.SharedController.DressShowPhotoDressedEffect();
                }
                // Toggles after each show, so clicks alternate between the suit and dressed
                // effects.
                mIsDressedEffectIsShowed = !mIsDressedEffectIsShowed;
                break;
            }
            default: {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Drops the capture reference so Shoot works again, asks the controller to clean assets and
    /// reopens input.
    /// </summary>
    private void OnScreenshotProcessFinished() {
        mGameScreenshotCapture = null;
        mGameMainController.RequestCleanAssets();
        mScreenshotIsProcessing = false;
    }
    #endregion
    /** UI触发事件-End */
}
