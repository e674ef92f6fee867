/*
 * Runs the dress-up scene: a character on a movable, zoomable background, with a category panel
 * and an icon panel of items that the player dresses onto the character, one main category step at
 * a time in the order given by GameData. The base class drives the Init and Clean overrides for
 * background, content and UI, then PlayStart, PlayUpdate and PlayEnd. Clicks and gestures only
 * prepare a request on the dress controller and change mPlayStatus. PlayUpdate then waits in that
 * status until the assets or panel transitions are ready, applies the change and returns to
 * DressPlay, the only status that accepts touch. Category and step changes hide the panels,
 * rebuild their buttons while hidden, and show them again through the transition callbacks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameDressSceneManager : GameSceneManagerBase
{
    /// <summary>
    /// States of the play loop. DressPlay is the resting state that accepts touch. The three
    /// waiting states are entered by clicks or step changes and left by PlayUpdate once their
    /// assets or panels are ready. PlayEnd sets None.
    /// </summary>
    private enum PlayStatus
    {
        None,
        DressPrepare,
        DressIconPrepare,
        DressPlay,
        DressSkinSwitch
    }
    
    private PlayStatus mPlayStatus = PlayStatus.None;
    
    private GameData mData;
    private TallenorDressController mDressController;
    private TallenorDressAssetManager mDressAssetManager;
    
    private Transform mCharacterRootTrans;
    private Transform mCharacterTrans;
    private TallenorRoleIdleAnimationPlayer mCharacterAnimationPlayer;
    
    private UITexture mBackground;
    private Transform mBackgroundTrans;
    
    /// <summary>
    /// Atlas loaded for the device in InitUI. It is given to every UI sprite that has no atlas and
    /// to each category button built later.
    /// </summary>
    private UIAtlas mNeedMatchedUIAtlas;
    
    public string backgroundResourceName = "fashion_dressup_bg";
    public string makeupBackgroundResourceName = "fashion_dressup_bg_02";
    public string needMatchedUIAtlasResourceName = "uiatlas_fashion_dressup";
    
    public GameObject uiCategoryButtonObjectPrefab;
    private TallenorUITransitionPlayer mUiDressCategoryTransition;
    private UIPanel mUiDressCategoryPanel;
    private GameUIDressCategoryFrameSpriteButton mCurrSelectedCategoryButton;
    /// <summary>
    /// Set by UpdateDressPanel. True when the category panel must be hidden and rebuilt along with
    /// the icon panel. PlayUpdate and OnDressIconPanelDisappeared read it, and PlayUpdate clears it
    /// once the rebuild is done.
    /// </summary>
    private bool mUICategoryPanelShouldUpdated;
    /// <summary>
    /// Original local Y of the category panel, restored after each rebuild so the list starts at
    /// its beginning.
    /// </summary>
    private float mUiDressCategoryPanelOriginPosY;
    
    public GameObject uiIconItemObjectPrefab;
    public GameObject uiIconClearItemObjectPrefab;
    private TallenorUITransitionPlayer mUiDressIconTransition;
    private UIPanel mUiDressIconPanel;
    /// <summary>
    /// Original local Y of the icon panel, restored by SwitchUiDressIconButtons after each rebuild.
    /// </summary>
    private float mUiDressIconPanelOriginPosY;
    
    /// <summary>
    /// Chosen at drag start. True for a mostly horizontal drag, which spins the character, and
    /// false for a vertical one, which pans the content.
    /// </summary>
    private bool mIsDragRotating;
    /// <summary>
    /// World point grabbed at drag or pinch start, with X pinned to the content root's X, and its
    /// offset from the content root. Placing the root at point minus offset keeps the grabbed spot
    /// under the finger.
    /// </summary>
    private Vector3 mHitPointPos = new Vector3();
    private Vector3 mHitPointOffset = new Vector3();
    
    /// <summary>
    /// Share of the background height treated as its edge span. InitBackground sets it to 0.9.
    /// </summary>
    private float mBackgroundEdgeRatio;
    /// <summary>
    /// Screen Y of the background's upper and lower edges at rest. They are recorded once in
    /// InitBackground and used as the limits that FitToBackgroundEdges restores.
    /// </summary>
    private float mBackgroundUpperEdgeScreenPosY;
    private float mBackgroundLowerEdgeScreenPosY;
    
    /// <summary>
    /// True while a FocusSceneContent coroutine runs. Setting mContentFocusForceStop asks that
    /// coroutine to stop on its next frame, and it clears both flags when it does.
    /// </summary>
    private bool mContentIsFocusing;
    private bool mContentFocusForceStop;
    
    private GameUISwitchSpriteIDButton mMusicButton;
    private GameUISwitchSpriteIDButton mSystemMenuButton;
    private TallenorUITransitionPlayer mSystemMenuContainer;
    
    /// <summary>
    /// Index into mData.DressCategoryStepOrders. It is -1 before the first step and after PlayEnd,
    /// and reaches the array length once past the last step.
    /// </summary>
    private int mCurrDressUICategoryStepIndex;
    /// <summary>
    /// One entry per step, built by InitUICategoryStepData when going forward and reused when going
    /// back.
    /// </summary>
    private GameDressUICategoryStepData[] mDressUICategoryStepDatas;
    /// <summary>
    /// Category whose items the icon panel shows, or is about to show.
    /// </summary>
    private TallenorUIDressCategoryData mCurrUICategoryData;
    
    /// <summary>
    /// Makeup background panel. It is set up only on devices that are not low end, so each use
    /// checks IsLowEndDevice first.
    /// </summary>
    private TallenorUITransitionPlayer mMakeUpBGPanelTransition;
    
    /// <summary>
    /// Back button found in InitUI. It is hidden while the current step is the Dress category.
    /// </summary>
    private GameObject mBackButton;


    public override ITallenorSceneManagerController MainController
    {
        // Reads mGameMainController after the base setter has run. Nothing is cached when it is
        // null.
        set
        {
            base.MainController = value;
            if (mGameMainController != null)
            {
                mCharacterRootTrans = mGameMainController.SceneCharacterRootTrans;
                mCharacterTrans = mGameMainController.SceneCharacterTrans;
                mCharacterAnimationPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
            }
        }
    }

    protected override void Init()
    {
        base.Init();

        // IsSceneReadyForInitialization uses mDressController without a null check, so Init must
        // run before it.
        mDressController = TallenorDressController.SharedController;
        mDressAssetManager = TallenorDressAssetManager.SharedManager;
        mData = GameData.SharedData;
    }

    protected override bool IsSceneReadyForInitialization
    {
        get
        {
            // Holds scene initialization until the dress controller reports the basic dress assets
            // ready, then defers to the base checks.
            if (!mDressController.AllBasicDressPrepareIsReady)
            {
                return false;
            }
            
            return base.IsSceneReadyForInitialization;
        }
    }

    protected override void InitSceneElementTypes()
    {
        base.InitSceneElementTypes();

        // Marks UI, content and background as owned by this scene, on top of the base's types.
        mOwnedSceneElementTypes |= SceneElementType.UI | SceneElementType.Content | SceneElementType.Background;
    }

    protected override void InitBackgroundDistance()
    {
        base.InitBackgroundDistance();
        // make background more wide
        mBackgroundDistance /= 1.5f;
    }

    protected override void InitBackground()
    {
        base.InitBackground();
        
        // Builds the background texture, then forces its scale to 1.2 by 1 by 1, normalizes its UV
        // rect and shifts it 0.1 to the right.
        mBackground = GenerateBackgroundUiTexture(
            new Vector3(1.2f, 1.0f, 1.0f), 0, null,
            backgroundResourceName);
        mBackground.transform.localScale = new Vector3(1.2f, 1.0f, 1.0f);
        
        TallenorGlobalDefs.NormalizeUITextureUVRect(mBackground);
        
        mBackgroundTrans = mBackground.transform;
        mBackgroundTrans.localPosition = new Vector3(0.1f, 0.0f, 0.0f);
        // Only 90% of the background height counts as its edge span. For example, a height of 768
        // at Y scale 1 gives a half height of 0.9 * 768 / 2 = 345.6 local units.
        mBackgroundEdgeRatio = 0.9f;
        
        float halfBackgroundHeight = mBackgroundTrans.localScale.y * mBackground.height * mBackgroundEdgeRatio / 2;
        
        // Converts each edge point from background-root space to world space, then to screen
        // space. The two screen Y values become the rest limits that FitToBackgroundEdges keeps,
        // so this must run after base.InitBackground.
        var backgroundUpperEdgePos = mBackgroundTrans.localPosition;
        backgroundUpperEdgePos.y += halfBackgroundHeight;
        backgroundUpperEdgePos = mBackgroundRootTrans.TransformPoint(backgroundUpperEdgePos);
        mBackgroundUpperEdgeScreenPosY = mMainCamera.WorldToScreenPoint(backgroundUpperEdgePos).y;
        
        var backgroundLowerEdgePos = mBackgroundTrans.localPosition;
        backgroundLowerEdgePos.y -= halfBackgroundHeight;
        backgroundLowerEdgePos = mBackgroundRootTrans.TransformPoint(backgroundLowerEdgePos);
        mBackgroundLowerEdgeScreenPosY = mMainCamera.WorldToScreenPoint(backgroundLowerEdgePos).y;
    }

    protected override void CleanBackground()
    {
        // The null check lets cleanup run even when InitBackground never built the texture.
        if (mBackground != null)
        {
            UnityEngine.Object.Destroy(mBackground.gameObject);
            mBackground = null;
        }

        base.CleanBackground();
    }

    protected override void InitContent()
    {
        base.InitContent();
        
        // The character objects are shown for this scene and hidden again in CleanContent.
        mCharacterRootTrans.gameObject.SetActive(true);
        mCharacterTrans.gameObject.SetActive(true);
        
        // Refreshes the character's style items through the dress controller and stops the idle
        // animation. CleanContent stops it again, with true, as the scene leaves.
        mDressController.UpdateStyleItems(true, true, true);
        
        mDressController.StopCharacterIdleAnimation();
    }

    protected override void CleanContent()
    {
        // Each field is null-checked because cleanup may run when InitContent or the
        // MainController setter did not.
        if (mDressController != null)
        {
            mDressController.StopCharacterIdleAnimation(true);
        }
        
        if (mCharacterTrans != null)
        {
            mCharacterTrans.gameObject.SetActive(false);
        }
        
        if (mCharacterRootTrans != null)
        {
            mCharacterRootTrans.gameObject.SetActive(false);
        }

        base.CleanContent();
    }

    protected override void InitUI()
    {
        base.InitUI();
        
        mUiRootTrans.gameObject.name = "UI Root (2D) - Dress";
        
        // Loads the device-matched atlas and gives it to every UISprite under the UI root,
        // inactive ones included, that has no atlas yet. Sprites that already have an atlas keep
        // it.
        mNeedMatchedUIAtlas = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<UIAtlas>(
            needMatchedUIAtlasResourceName);
        var uiSprites = mUiRootTrans.GetComponentsInChildren<UISprite>(true);
        if ((uiSprites != null) && (uiSprites.Length > 0))
        {
            foreach (var sprite in uiSprites)
            {
                if (sprite.atlas == null)
                {
                    sprite.atlas = mNeedMatchedUIAtlas;
                }
            }
        }
        
        // The makeup background panel exists only on devices that are not low end. When the
        // texture is found it gets full UV and a size of 1366 by 768. The panel starts inactive
        // until UpdateIdleAnimation shows it for a Makeup step. makeupBGPanel is used without a
        // null check, so the tagged object must exist.
        if (!mGameMainController.IsLowEndDevice)
        {
            var makeupBGPanel = GameObject.FindWithTag("UIPanel_MakeupBG");
            var makeupBGTexture = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<Texture>(makeupBackgroundResourceName);
            if (makeupBGTexture != null)
            {
                var uiTexture = makeupBGPanel.GetComponentInChildren<UITexture>();
                uiTexture.mainTexture = makeupBGTexture;
                uiTexture.uvRect = new Rect(0, 0, 1, 1);
                uiTexture.SetDimensions(1366, 768);
            }
            mMakeUpBGPanelTransition = makeupBGPanel.GetComponent<TallenorUITransitionPlayer>();
            mMakeUpBGPanelTransition.gameObject.SetActive(false);
            mMakeUpBGPanelTransition.onUIAppeared += onMakeUpBGPanelAppeared;
            mMakeUpBGPanelTransition.onUIDisappeared += onMakeUpBGPanelDisappeared;
        }

        // Category panel: its origin Y is saved for SwitchDressUiCategoryButtons. Its transition
        // player is looked up among its parents so the appear and disappear callbacks can chain
        // the two panels.
        var uiDressCategoryRoot = GameObject.FindWithTag("UIPanel_DressCategory");
        mUiDressCategoryPanel = uiDressCategoryRoot.GetComponent<UIPanel>();
        mUiDressCategoryPanelOriginPosY = mUiDressCategoryPanel.transform.localPosition.y;
        mUiDressCategoryTransition = TallenorGlobalDefs.FindInParents<TallenorUITransitionPlayer>(uiDressCategoryRoot);
        mUiDressCategoryTransition.onUIAppeared += OnDressCategoryPanelAppeared;
        mUiDressCategoryTransition.onUIDisappeared += OnDressCategoryPanelDisappeared;

        // When present, the auto-evade component is set to evade horizontally only, with the
        // content root as the root it evades.
        var autoEvade = mUiDressCategoryTransition.GetComponent<GameSceneContentAutoEvade>();
        if (autoEvade != null)
        {
            autoEvade.evadedHorizontally = true;
            autoEvade.evadedVertically = false;
            autoEvade.EvadedRootTrans = mContentRootTrans;
        }

        // Icon panel: the UIPanel is found among the tagged root's children, while the transition
        // player sits on the root itself. Its origin Y is saved for SwitchUiDressIconButtons.
        var uiDressIconRoot = GameObject.FindWithTag("UIPanel_DressIcon");
        mUiDressIconPanel = uiDressIconRoot.GetComponentInChildren<UIPanel>();
        mUiDressIconPanelOriginPosY = mUiDressIconPanel.transform.localPosition.y;
        mUiDressIconTransition = uiDressIconRoot.GetComponent<TallenorUITransitionPlayer>();
        mUiDressIconTransition.onUIAppeared += OnDressIconPanelAppeared;
        mUiDressIconTransition.onUIDisappeared += OnDressIconPanelDisappeared;
        // use custom coroutine instead
        mUiDressIconTransition.appearCoroutneFunc = DressIconPanelAppear;
        mUiDressIconTransition.disappearCoroutneFunc = DressIconPanelDisappear;
        
        // The music state is read once. Each button's click sound is then enabled only while music
        // is on.
        bool musicOn = mMainController.MusicIsOn;
        
        // Every plain sprite button sends its clicks and presses to this scene. The one with the
        // Common_Back id is kept as mBackButton.
        var spriteWidgets = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (var spriteWidget in spriteWidgets)
        {
            if (spriteWidget.buttonId == GameButtonId.Common_Back)
            {
                mBackButton = spriteWidget.gameObject;
            }
            spriteWidget.onWidgetClicked += OnSpriteButtonClicked;
            spriteWidget.onWidgetPressed += OnSpriteButtonPressed;
            var uiPlaySound = spriteWidget.GetComponent<UIPlaySound>();
            if (uiPlaySound != null)
            {
                uiPlaySound.enabled = musicOn;
            }
        }
        
        // Switch buttons are handled the same way, and the music and system menu buttons are kept.
        // mSystemMenuButton must be found, because the next line uses it.
        var switchSpriteWidgets = mUiRootTrans.GetComponentsInChildren<GameUISwitchSpriteIDButton>();
        foreach (var switchSpriteWidget in switchSpriteWidgets)
        {
            if (switchSpriteWidget.buttonId == GameButtonId.Common_Music)
            {
                mMusicButton = switchSpriteWidget;
            }

            if (switchSpriteWidget.buttonId == GameButtonId.Dress_SystemMenu)
            {
                mSystemMenuButton = switchSpriteWidget;
            }

            switchSpriteWidget.onWidgetClicked += OnSwitchSpriteButtonClicked;
            switchSpriteWidget.onWidgetPressed += OnSwitchSpriteButtonPressed;
            var uiPlaySound = switchSpriteWidget.GetComponent<UIPlaySound>();
            if (uiPlaySound != null)
            {
                uiPlaySound.enabled = musicOn;
            }
        }
        // The system menu container is the first transition player among the children of the menu
        // button's parent.
        mSystemMenuContainer = mSystemMenuButton.transform.parent.GetComponentInChildren<TallenorUITransitionPlayer>();
    
        // Resets the gesture prompt icons for drag and pinch. The drag and pinch handlers report
        // use through GesturePromptGestureUsed when each gesture ends.
        mGameMainController.GesturePromptResetIcons(SceneId,
            TallenorGestureType.Drag,
            TallenorGestureType.Pinch);
        
        // On low-end devices, the background panel's scale tweens and their star effects are
        // disabled. Each TweenScale object there must carry a GameStarEffect.
        if (mGameMainController.IsLowEndDevice)
        {
            var scalableSprites = GameObject.FindWithTag("UIPanel_BackGround").GetComponentsInChildren<TweenScale>();
            foreach (var scalableSprite in scalableSprites)
            {
                scalableSprite.enabled = false;
                scalableSprite.GetComponent<GameStarEffect>().enabled = false;
            }
        }
        
        // The back button is hidden when the current step is the Dress category.
        // SwitchDressUICategoryStep applies the same rule on every step change.
        if (mData.DressCategoryStepOrders[mCurrDressUICategoryStepIndex] == GameDressMainCategory.Dress)
        {
            mBackButton.SetActive(false);
        }
    }

    protected override void CleanUI()
    {
        // Passing null destroys the icon buttons and releases their linked bundles without
        // building new ones.
        if (mUiDressIconPanel != null)
        {
            SwitchUiDressIconButtons(mUiDressIconPanel, null);
            mUiDressIconPanel = null;
        }
        
        // Destroys the category buttons. No new ones are built while the step index is out of
        // range, as it is (-1) after PlayEnd.
        if (mUiDressCategoryPanel != null)
        {
            SwitchDressUiCategoryButtons(mUiDressCategoryPanel);
            mUiDressCategoryPanel = null;
        }
        
        base.CleanUI();
    }

    protected override bool IsSceneReadyForExit
    {
        get
        {
            // Exit waits until both panels are hidden. PlayEnd starts this by hiding the icon
            // panel, whose disappear callback then hides the category panel.
            if (!base.IsSceneReadyForExit)
            {
                return false;
            }
            
            return mUiDressIconTransition.IsHided
                && mUiDressCategoryTransition.IsHided;
        }
    }
    
    protected override void ProcessWhenSceneInited()
    {
        base.ProcessWhenSceneInited();
    }
    
    public override void SwitchSceneSound(bool pEnabled)
    {
        base.SwitchSceneSound(pEnabled);
        
        // Keeps the music button's switch state matching the scene sound.
        mMusicButton.IsOn = pEnabled;
        // toggle switch sprite's UIPlaySound component's status
        mMusicButton.GetComponent<UIPlaySound>().enabled = !pEnabled;
    }

    protected override void PlayStart()
    {
        base.PlayStart();
        
        // Starting from -1 makes the forward step land on index 0, or on the first later step that
        // has items.
        mCurrDressUICategoryStepIndex = -1;
        SwitchDressUICategoryStep(true);
    }
    
    protected override void PlayUpdate()
    {
        switch (mPlayStatus)
        {
        // The icon panel is rebuilt only after its atlases are loaded and it is fully hidden, with
        // the category panel too when that one changes, so no button is swapped while on screen.
        // Until then this case breaks and is tried again next frame.
        case PlayStatus.DressIconPrepare:
            // wait until assets are prepared
            if (!mDressController.UiCategoryIconUiAtlasesIsReady(mCurrUICategoryData))
            {
                break;
            }
            // wait until UICategoryPanel is hidden
            if (mUICategoryPanelShouldUpdated && !mUiDressCategoryTransition.IsHided)
            {
                break;
            }
            // wait until UIIconPanel is hidden
            if (!mUiDressIconTransition.IsHided)
            {
                break;
            }

            // Rebuilds the icon buttons while they are hidden. If the category panel changes too,
            // it is rebuilt and shown first, and OnDressCategoryPanelAppeared then shows the icon
            // panel.
            SwitchUiDressIconButtons(mUiDressIconPanel, mCurrUICategoryData);
            
            if (mUICategoryPanelShouldUpdated)
            {
                SwitchDressUiCategoryButtons(mUiDressCategoryPanel);
                mUiDressCategoryTransition.Appear();
                mUICategoryPanelShouldUpdated = false;
            }
            else
            {
                mUiDressIconTransition.Appear();
            }

            // Only style categories move the content. The focus target comes from the info of the
            // category's first main category, and it runs as a coroutine that a drag or pinch
            // start can stop.
            if (mCurrUICategoryData is TallenorUIDressStyleCategoryData)
            {
                var currMainCategory = mCurrUICategoryData.Categories[0];
                var categoryInfo = mDressAssetManager.GetDressCategoryInfo(currMainCategory);
                StartCoroutine(FocusSceneContent(
                    categoryInfo.focusPos,
                    Vector3.one * categoryInfo.focusScale,
                    categoryInfo.focusAngle));
            }
            
            // Returns to DressPlay at once while the panels are still animating. The icon handlers
            // still ignore input until the icon panel IsShowed.
            ResumeDressPlayStatus();
            break;
            
        case PlayStatus.DressPrepare:
            // wait until all cloths are prepared
            if (!mDressController.AllWillAddedStyleItemsIsReady)
            {
                break;
            }
            // Applies the prepared add or remove once every item to add is ready, then requests an
            // asset cleanup from the game controller.
            mDressController.UpdateStyleItems(true, false, true);
            mGameMainController.RequestCleanAssets();
            
            ResumeDressPlayStatus();
            break;

        case PlayStatus.DressSkinSwitch:
            // wait until skin is prepared
            if (!mDressController.AllWillSwitchSkinItemsIsReady)
            {
                break;
            }
            // Same pattern for a skin switch prepared by OnDressIconItemClicked.
            mDressController.UpdateDressSkin();
            
            mGameMainController.RequestCleanAssets();
            ResumeDressPlayStatus();
            break;
        }
    }
    
    protected override void PlayEnd()
    {
        // Resets step and category so a later PlayStart begins from the first step. Hiding with
        // pUpdateCategory true takes down both panels, which IsSceneReadyForExit waits for.
        mCurrDressUICategoryStepIndex = -1;
        mCurrUICategoryData = null;
        mPlayStatus = PlayStatus.None;
        
        UpdateDressPanel(true);
        
        base.PlayEnd();
    }
    
    private void systemMenuDisappear()
    {
        // Closes the system menu only when it is open, which is when IsOn is false (see
        // OnSwitchSpriteButtonClicked), and flips IsOn to match. Most actions call this first, so
        // any tap elsewhere closes the menu.
        if (!mSystemMenuButton.IsOn)
        {
            mSystemMenuContainer.Disappear();
            mSystemMenuButton.IsOn = !mSystemMenuButton.IsOn;
        }
    }

    protected override void InitSceneGestureTypes()
    {
        base.InitSceneGestureTypes();

        mValidGestureTypes |= TallenorGestureType.Tap
            | TallenorGestureType.Drag
            | TallenorGestureType.Pinch;
    }
    
    protected override bool AllowSceneTouch
    {
        get
        {
            // Scene gestures are ignored outside DressPlay and while store product info is being
            // processed.
            if ((mPlayStatus != PlayStatus.DressPlay) || mStoreProductInfoIsProcessing)
            {
                return false;
            }
            return base.AllowSceneTouch;
        }
    }
    
    protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
    {
        if (base.ProcessSceneTapAfterBase(pTapGesture))
        {
            return true;
        }
        
        // A tap the base did not use only closes the system menu, and it is always reported as
        // handled.
        systemMenuDisappear();
        
        return true;
    }
    
    protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
    {
        if (base.ProcessSceneDragAfterBase(pDragGesture))
        {
            return true;
        }

        switch (pDragGesture.Phase)
        {
        case ContinuousGesturePhase.Started:
            // Any drag start cancels a running focus animation.
            if (mContentIsFocusing)
            {
                mContentFocusForceStop = true;
            }
            
            // Direction is fixed by the first movement. For example, a delta of (5, 2) rotates,
            // (2, 5) pans, and a tie pans.
            mIsDragRotating = Mathf.Abs(pDragGesture.DeltaMove.x) > Mathf.Abs(pDragGesture.DeltaMove.y);
            if (!mIsDragRotating)
            {
                // For a pan, records the touched world point at the content root's depth, with X
                // pinned to the root's X, and its offset from the root.
                mHitPointPos = TallenorGlobalDefs.GetWorldPos(mMainCamera, pDragGesture.Position, mContentRootTrans.position.z);
                mHitPointPos.x = mContentRootTrans.position.x;
                mHitPointOffset = mHitPointPos - mContentRootTrans.position;
            }
            break;
        
        case ContinuousGesturePhase.Updated:
            if (mIsDragRotating)
            {
                // Horizontal motion spins the character about its Y axis by the delta's X, with
                // the opposite sign.
                mCharacterTrans.Rotate(0, -pDragGesture.DeltaMove.x, 0);
            }
            else
            {
                // Moves the content root so the grabbed point follows the finger vertically while
                // X stays put, then pulls it back inside the background limits.
                var currPos = TallenorGlobalDefs.GetWorldPos(mMainCamera, pDragGesture.Position, mHitPointPos.z) - mHitPointOffset;
                currPos.x = mContentRootTrans.position.x;
                mContentRootTrans.position = currPos;
                
                FitToBackgroundEdges();
            }
            break;
        
        case ContinuousGesturePhase.Ended:
            mGameMainController.GesturePromptGestureUsed(SceneId, TallenorGestureType.Drag);
            break;
        }
        
        return true;
    }
    
    protected override bool ProcessScenePinchAfterBase(PinchGesture pPinchGesture)
    {
        if (base.ProcessScenePinchAfterBase(pPinchGesture))
        {
            return true;
        }

        switch (pPinchGesture.Phase)
        {
        case ContinuousGesturePhase.Started:
            // A pinch start also cancels a running focus animation.
            if (mContentIsFocusing)
            {
                mContentFocusForceStop = true;
            }
            
            // Pinch anchor: the world point under the pinch centre, and its offset from the
            // content root.
            mHitPointPos = TallenorGlobalDefs.GetWorldPos(mMainCamera, pPinchGesture.Position, mContentRootTrans.position.z);
            mHitPointPos.x = mContentRootTrans.position.x;
            mHitPointOffset = mHitPointPos - mContentRootTrans.position;
            break;
        
        case ContinuousGesturePhase.Updated:
            // Each update multiplies the scale by 1 + Delta * 0.008, clamped from 1 to
            // SceneContentScaleMaxRatio. For example, scale 1.5 with Delta 50 gives 1.5 * 1.4 =
            // 2.1, capped if the ratio is lower.
            float currScale = Mathf.Clamp(mContentRootTrans.localScale.x * (1 + pPinchGesture.Delta * 0.008f), 1, mGameMainController.SceneContentScaleMaxRatio);
            // Scaling the offset by the same ratio keeps the anchor point fixed when the root is
            // placed at anchor minus offset.
            mHitPointOffset *= currScale / mContentRootTrans.localScale.x;
            mContentRootTrans.localScale = Vector3.one * currScale;
            
            // At the minimum scale, the root snaps back to its origin position, apart from X,
            // instead of following the anchor.
            if (mContentRootTrans.localScale == Vector3.one)
            {
                var recoverPos = mContentRootOriginPos;
                recoverPos.x = mContentRootTrans.position.x;
                mContentRootTrans.position = recoverPos;
            }
            else
            {
                mContentRootTrans.position = mHitPointPos - mHitPointOffset;
            
                FitToBackgroundEdges();
            }
            break;
        
        case ContinuousGesturePhase.Ended:
            mGameMainController.GesturePromptGestureUsed(SceneId, TallenorGestureType.Pinch);
            break;
        }
        
        return true;
    }

    protected override bool AllowUITouch
    {
        get
        {
            // UI input is ignored outside DressPlay, which also blocks clicks while PlayUpdate
            // waits on assets or panels.
            if (mPlayStatus != PlayStatus.DressPlay)
            {
                return false;
            }
            return base.AllowUITouch;
        }
    }
    
    private void onMakeUpBGPanelAppeared(TallenorUITransitionPlayer pPanel)
    {
        // do nothing yet!!!!!
    }
    
    private void onMakeUpBGPanelDisappeared(TallenorUITransitionPlayer pPanel)
    {
        // do nothing yet!!!!!
    }
    
    private void OnDressCategoryPanelAppeared(TallenorUITransitionPlayer pPanel)
    {
        // Chains the panels: once the rebuilt category panel is in, the icon panel follows if it
        // is still hidden.
        if (mUiDressIconTransition.IsHided)
        {
            mUiDressIconTransition.Appear();
        }
    }
    
    private void OnDressCategoryPanelDisappeared(TallenorUITransitionPlayer pPanel)
    {
        // do nothing yet!!
    }
    
    private void OnDressCategoryButtonClicked(TallenorUIWidget<TallenorUIFrameSpriteButtonData> pItem)
    {
        // Ignored unless the category panel is fully shown and the button differs from the
        // selected one.
        if (!AllowUITouch) return;
        
        if (!mUiDressCategoryTransition.IsShowed) return;
        
        if (pItem == mCurrSelectedCategoryButton) return;
        
        systemMenuDisappear();

        // Selects the new category and hides only the icon panel. PlayUpdate rebuilds that panel
        // for mCurrUICategoryData once it is hidden and its atlases are ready.
        SwitchUICategoryButton((GameUIDressCategoryFrameSpriteButton)pItem);
        UpdateDressPanel(false);
        
        mPlayStatus = PlayStatus.DressIconPrepare;
    }
    
    private void OnDressCategoryButtonPressed(TallenorUIWidget<TallenorUIFrameSpriteButtonData> pItem, bool pIsDown)
    {
        // do nothing yet!!!!!
    }
    
    private void OnDressIconPanelAppeared(TallenorUITransitionPlayer pPanel)
    {
        // do nothing yet!!!!!
    }
    
    private void OnDressIconPanelDisappeared(TallenorUITransitionPlayer pPanel)
    {
        // When a whole step changes, the category panel starts hiding only after the icon panel is
        // gone. PlayUpdate waits for both.
        if (mUICategoryPanelShouldUpdated)
        {
            mUiDressCategoryTransition.Disappear();
        }
    }

    private void OnDressIconItemClicked(TallenorUIWidget<TallenorUISpriteButtonData> pItem)
    {
        if (!AllowUITouch) return;
        
        if (!mUiDressIconTransition.IsShowed) return;
        
        systemMenuDisappear();
        
        // Locked items open the store instead of dressing.
        var iconItemButton = (GameUIDressIconSpriteButton)pItem;
        if (iconItemButton.Locked)
        {
            StartCoroutine(UpdateProductInfosAndEnterStore());
            return;
        }
        
        if (iconItemButton.ItemData is TallenorDressStyleCategoryItemData)
        {
            var iconItemData = (TallenorDressStyleCategoryItemData)iconItemButton.ItemData;
            // Unlocked buttons were named with a leading "_" in SwitchUiDressIconButtons. Removing
            // it gives back the item name that the dress controller uses.
            var itemName = iconItemButton.name;
            if (itemName.StartsWith("_"))
            {
                itemName = itemName.Remove(0,1);
            }
            // Clicking a dressed item removes it. Clicking any other item clears its new-unlock
            // flag and prepares to add it. PlayUpdate applies either change once the items are
            // ready.
            if (mDressController.StyleItemIsDressed(itemName))
            {
                mDressController.PrepareRemoveStyleItem(itemName, iconItemData);
            }
            else
            {
                mDressAssetManager.DressStylePackCancelNewUnlockFlag(iconItemData.linkedIconPackBundleData.IconPackInfo, iconItemData.StyleItemInfo.id);
                iconItemButton.IsNew = false;
                mDressController.PrepareAddStyleItem(itemName, iconItemData);
            }
            mPlayStatus = PlayStatus.DressPrepare;
        }
        else if (iconItemButton.ItemData is TallenorDressSkinCategoryItemData)
        {
            var iconItemData = (TallenorDressSkinCategoryItemData)iconItemButton.ItemData;
            // A skin that is already applied is ignored. Otherwise the switch is prepared here and
            // applied by PlayUpdate.
            if (mDressController.StyleItemIsSkinned(iconItemData.SkinItemInfo.name))
            {
                return;
            }
            
            mDressController.PrepareSwitchSkin(iconItemData);
            mPlayStatus = PlayStatus.DressSkinSwitch;
        }
    }

    private void OnDressIconItemPressed(TallenorUIWidget<TallenorUISpriteButtonData> pItem, bool pIsDown)
    {
        if (!AllowUITouch) return;
        
        if (!mUiDressIconTransition.IsShowed) return;
        
        if (pItem is GameUIDressIconSpriteButton)
        {
            pItem.Pressed = pIsDown;
        }
    }

    private void OnDressIconClearItemPressed(TallenorUIWidget<TallenorUISpriteButtonData> pItem, bool pIsDown)
    {
        if (!AllowUITouch) return;
        
        if (!mUiDressIconTransition.IsShowed) return;
        
        // The clear button also carries GameUIDressIconSpriteButton, so its press state is shown
        // the same way as an item's.
        if (pItem is GameUIDressIconSpriteButton)
        {
            pItem.Pressed = pIsDown;
        }
    }
    
    private void OnDressIconClearItemClicked(TallenorUIWidget<TallenorUISpriteButtonData> pItem)
    {
        if (!AllowUITouch) return;
        
        if (!mUiDressIconTransition.IsShowed) return;
        
        // Clear removes every style item of the current category in one prepared change, which
        // PlayUpdate applies in DressPrepare.
        mDressController.PrepareRemoveStyleItemsByUICategory(mCurrUICategoryData);
        mPlayStatus = PlayStatus.DressPrepare;
    }

    private void OnSpriteButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
    {
        if (!AllowUITouch) return;
        
        systemMenuDisappear();
        
        // Back and Next move through the steps and can leave the scene at either end. Home leaves
        // for the main scene at once.
        var spriteButton = (GameUISpriteIDButton)pButton;
        switch (spriteButton.buttonId)
        {
        case GameButtonId.Common_Back:
            SwitchDressUICategoryStep(false);
            break;
            
        case GameButtonId.Common_Next:
            SwitchDressUICategoryStep(true);
            break;
            
        case GameButtonId.Common_Home:
            mGameMainController.WillSwitchNextScene(GameSceneId.Main);
            PlayEnd();
            break;
        
        case GameButtonId.Dress_Store:
            StartCoroutine(UpdateProductInfosAndEnterStore());
            break;
        }
    }

    public override bool ProcessBackEvent()
    {
        if (base.ProcessBackEvent())
        {
            return true;
        }
        
        // Outside DressPlay the back event is reported as not handled. In DressPlay it acts like
        // the Back button.
        if (mPlayStatus != PlayStatus.DressPlay)
        {
            return false;
        }
        
        systemMenuDisappear();

        SwitchDressUICategoryStep(false);
        return true;
    }

    private void OnSpriteButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
    {
        if (!AllowUITouch) return;
        
        pButton.Pressed = pIsDown;
    }
    
    private void OnSwitchSpriteButtonClicked(TallenorUIWidget<TallenorUISwitchSpriteButtonData> pButton)
    {
        if (!AllowUITouch) return;
        
        var switchSpriteButton = (GameUISwitchSpriteIDButton)pButton;
        switch (switchSpriteButton.buttonId)
        {
        case GameButtonId.Dress_SystemMenu:
            // Opens the menu when IsOn is true and closes it otherwise, then flips IsOn. IsOn is
            // therefore true while the menu is closed.
            if (mSystemMenuButton.IsOn)
            {
                mSystemMenuContainer.Appear();
            }
            else
            {
                mSystemMenuContainer.Disappear();
            }
            mSystemMenuButton.IsOn = !mSystemMenuButton.IsOn;
            break;
            
        case GameButtonId.Common_Music:
            systemMenuDisappear();
            // Flips the main controller's music flag, after closing the menu as other actions do.
            mMainController.MusicIsOn = !mMainController.MusicIsOn;
            break;
        }
    }

    private void OnSwitchSpriteButtonPressed(TallenorUIWidget<TallenorUISwitchSpriteButtonData> pButton, bool pIsDown)
    {
        if (!AllowUITouch) return;
        
        pButton.Pressed = pIsDown;
    }
    
    private void InitUICategoryStepData()
    {
        // Stops once the index passes the last step. SwitchDressUICategoryStep then leaves the
        // scene.
        if (mCurrDressUICategoryStepIndex >= mData.DressCategoryStepOrders.Length)
        {
            return;
        }
        
        if (mDressUICategoryStepDatas == null)
        {
            // Allocated once, with one slot per step. Later visits overwrite the slot for the
            // current index.
            mDressUICategoryStepDatas = new GameDressUICategoryStepData[mData.DressCategoryStepOrders.Length];
        }
        
        var currUICategoryStepData = new GameDressUICategoryStepData();
        
        // inherit dressed slot info from previous step
        if (mCurrDressUICategoryStepIndex > 0)
        {
            currUICategoryStepData.AddDressedSlotInfo(mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex - 1].DressedSlotInfo);
        }
        
        // For each sub-category of this step's main category that should be shown and has item
        // packs, gathers the items from compatible packs that have both icon names, fit the slot
        // info and, for style items, belong to a model pack that is not hidden.
        var subCategoryInfos = mData.DressUISubCategoryInfos(mData.DressCategoryStepOrders[mCurrDressUICategoryStepIndex]);
        foreach (var currSubCategory in subCategoryInfos.Values)
        {
            var currUICategoryData = mDressAssetManager.DressUICategoryData(currSubCategory);
            
            if ((currUICategoryData == null) || !currUICategoryData.ShouldShowInPanel) continue;
            
            var currCategoryItemPackDatas = currUICategoryData.CategoryItemPackDatas;
            if (currCategoryItemPackDatas == null || currCategoryItemPackDatas.Count <= 0) continue;
            
            var availableIconItemDatas = new List<TallenorDressIconCategoryItemData>();
            
            // available item datas are limited by item pack
            foreach (var currCategoryItemPackData in currCategoryItemPackDatas)
            {
                if (!currUICategoryStepData.IsCompatibleWithCategoryData(currCategoryItemPackData)) continue;
                
                var currIconItemDatas = currCategoryItemPackData.ItemDatas;
                foreach (var currIconItemData in currIconItemDatas.Values)
                {
                    // Items missing either icon name are skipped.
                    if ((string.IsNullOrEmpty(currIconItemData.itemInfo.icon))
                        || (string.IsNullOrEmpty(currIconItemData.itemInfo.iconInUiAtlas)))
                    {
                        continue;
                    }
                    
                    if (!currUICategoryStepData.IsCompatibleWithIconItemData(currIconItemData)) continue;
                    
                    if ((currIconItemData is TallenorDressStyleCategoryItemData)
                        && (mDressAssetManager.DressModelPackIsHidden(((TallenorDressStyleCategoryItemData)currIconItemData).StyleItemInfo.modelPack)))
                    {
                        continue;
                    }
                    
                    availableIconItemDatas.Add(currIconItemData);
                }
                
                currUICategoryStepData.AddAvailableIconItemDatas(currUICategoryData, availableIconItemDatas);
            }
        }
        
        mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex] = currUICategoryStepData;
        
        // if no available icon item datas in UI step, try next step
        if (!currUICategoryStepData.HasAvailableIconItemData)
        {
            // Advances past an empty step and builds the next one. The recursion ends at a step
            // with items or past the end. For example, with steps 0 to 2 and step 1 empty, index 1
            // moves on to 2.
            mCurrDressUICategoryStepIndex++;
            InitUICategoryStepData();
        }
    }
    
    private void SwitchDressUiCategoryButtons(UIPanel pUIPanel)
    {
        // Destroy takes effect only at the end of the frame, so each button is deactivated first
        // to take it out of view at once.
        var uiGrid = pUIPanel.GetComponentInChildren<UIGrid>();
        
        var currCategoryButtons = uiGrid.GetComponentsInChildren<GameUIDressCategoryFrameSpriteButton>();
        foreach (var currCategoryButton in currCategoryButtons)
        {
            currCategoryButton.gameObject.SetActive(false);
            UnityEngine.Object.Destroy(currCategoryButton.gameObject);
        }
        
        // Buttons are rebuilt only when the index lies inside the step list. Otherwise the panel
        // is left empty.
        if (mCurrDressUICategoryStepIndex >= 0
            && mCurrDressUICategoryStepIndex < mData.DressCategoryStepOrders.Length)
        {
            bool musicOn = mMainController.MusicIsOn;
            
            var availableCategoryDatas = mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex].AvailableUICategoryDatas;
            foreach (var currUICategoryData in availableCategoryDatas)
            {
                var categoryButtonObject = TallenorGlobalDefs.AddChild(uiGrid.gameObject, uiCategoryButtonObjectPrefab);
                if (categoryButtonObject == null) continue;
                
                var categoryButton = categoryButtonObject.GetComponent<GameUIDressCategoryFrameSpriteButton>();
                categoryButton.onWidgetClicked += OnDressCategoryButtonClicked;
                categoryButton.onWidgetPressed += OnDressCategoryButtonPressed;
                categoryButton.ItemUiAtlas = mNeedMatchedUIAtlas;
                categoryButton.ItemData = currUICategoryData;
                var uiPlaySound = categoryButton.GetComponent<UIPlaySound>();
                if (uiPlaySound != null)
                {
                    uiPlaySound.enabled = musicOn;
                }
                
                // Selecting the button for mCurrUICategoryData also makes it
                // mCurrSelectedCategoryButton.
                if (mCurrUICategoryData == currUICategoryData)
                {
                    SwitchUICategoryButton(categoryButton);
                }
            }
            // Resets the panel's Y and clip offset so the list shows from its start, then asks the
            // grid to lay itself out again.
            var panelPosition = pUIPanel.transform.localPosition;
            panelPosition.y = mUiDressCategoryPanelOriginPosY;
            pUIPanel.transform.localPosition = panelPosition;
            pUIPanel.clipOffset = Vector2.zero;
            uiGrid.repositionNow = true;
        }
    }
    
    private void SwitchUiDressIconButtons(UIPanel pUIPanel, TallenorUIDressCategoryData pUICategoryData)
    {
        var uiGrid = pUIPanel.GetComponentInChildren<UIGrid>();
        
        // Bundles linked by the old buttons are collected now and cleaned only after the new
        // buttons are built.
        var assetsToRemove = new List<TallenorAssetBundleRefData>();
        
        var currIconButtons = uiGrid.GetComponentsInChildren<GameUIDressIconSpriteButton>();
        foreach (var currIconButton in currIconButtons)
        {
            if (currIconButton.ItemData != null
                && currIconButton.ItemData.linkedIconPackBundleData != null)
            {
                assetsToRemove.Add(currIconButton.ItemData.linkedIconPackBundleData);
                currIconButton.ItemData = null;
            }
            currIconButton.gameObject.SetActive(false);
            UnityEngine.Object.Destroy(currIconButton.gameObject);
        }
        
        if (pUICategoryData != null)
        {
            bool musicOn = mMainController.MusicIsOn;
            
            // Categories that allow cleaning get a Clear button, named __Clear, before the item
            // buttons.
            if (mData.DressUICategoryAllowCleaned(pUICategoryData.Name))
            {
                var iconItemClearButtonObject = TallenorGlobalDefs.AddChild(uiGrid.gameObject, uiIconClearItemObjectPrefab);
                iconItemClearButtonObject.name = "__Clear";
                var iconItemClearButton = iconItemClearButtonObject.GetComponent<GameUIDressIconSpriteButton>();
                iconItemClearButton.onWidgetClicked += OnDressIconClearItemClicked;
                iconItemClearButton.onWidgetPressed += OnDressIconClearItemPressed;
                var uiPlaySound = iconItemClearButton.GetComponent<UIPlaySound>();
                if (uiPlaySound != null)
                {
                    uiPlaySound.enabled = musicOn;
                }
            }
            
            var availableIconItemDatas = mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex].GetAvailableIconItemDatas(pUICategoryData);
            foreach (var iconItemData in availableIconItemDatas)
            {
                var iconObject = TallenorGlobalDefs.AddChild(uiGrid.gameObject, uiIconItemObjectPrefab);
                if (iconObject == null) continue;

                var iconButton = iconObject.GetComponent<GameUIDressIconSpriteButton>();
                iconButton.onWidgetClicked += OnDressIconItemClicked;
                iconButton.onWidgetPressed += OnDressIconItemPressed;
                iconButton.ItemData = iconItemData;
                if (iconItemData is TallenorDressStyleCategoryItemData)
                {
                    var styleIconItemData = (TallenorDressStyleCategoryItemData)iconItemData;
                    var styleItemInfo = styleIconItemData.StyleItemInfo;
                    // Style items are selected when dressed and locked when their model pack is
                    // locked. They are marked new only when unlocked and flagged as newly
                    // unlocked. Skin items set only Selected, true when that skin is applied.
                    iconButton.Selected = mDressController.StyleItemIsDressed(iconItemData.itemInfo.name);
                    iconButton.Locked = mDressAssetManager.DressModelPackIsLocked(styleItemInfo.modelPack);
                    iconButton.IsNew = !iconButton.Locked && mDressAssetManager.DressStylePackIsItemNewUnlocked(styleIconItemData.linkedIconPackBundleData.IconPackInfo, styleItemInfo.id);
                }
                else if (iconItemData is TallenorDressSkinCategoryItemData)
                {
                    iconButton.Selected = mDressController.StyleItemIsSkinned(iconItemData.itemInfo.name);
                }
                // The name sets alphabetic grid order, so unlocked items, prefixed with "_", sort
                // apart from locked ones.
                iconButton.name = (iconButton.Locked ? string.Empty : "_") + iconItemData.itemInfo.name;
                var uiPlaySound = iconButton.GetComponent<UIPlaySound>();
                if (uiPlaySound != null)
                {
                    uiPlaySound.enabled = musicOn;
                }
            }
            
            // Alphabetic sorting orders the buttons by the names set above.
            uiGrid.sorting = UIGrid.Sorting.Alphabetic;
            uiGrid.repositionNow = true;
            var panelPosition = pUIPanel.transform.localPosition;
            panelPosition.y = mUiDressIconPanelOriginPosY;
            pUIPanel.transform.localPosition = panelPosition;
            pUIPanel.clipOffset = Vector2.zero;
            
            // For a category flagged new, the panel is scrolled by moving it and its clip offset
            // in opposite directions. rowCount is the number of grid rows; for example, 10 items
            // at 4 per line give (10 + 3) / 4 = 3.
            if (pUICategoryData.IsNew)
            {
                int rowCount = (availableIconItemDatas.Count + uiGrid.maxPerLine - 1) / uiGrid.maxPerLine;
                float panelOffsetY = rowCount *  uiGrid.cellHeight * rowCount;
                pUIPanel.transform.localPosition += new Vector3(0, panelOffsetY, 0);
                pUIPanel.clipOffset -= new Vector2(0, panelOffsetY);
            }
        }
        
        // Cleaning runs only after the new buttons have taken their item data. A global asset
        // cleanup is then requested.
        foreach (var assetToRemove in assetsToRemove)
        {
            assetToRemove.CleanAllUnusedDatas();
        }
        mGameMainController.RequestCleanAssets();
    }
    
    private bool SwitchUICategoryButton(GameUIDressCategoryFrameSpriteButton pCategoryButton)
    {
        // Deselects the previous button and clears the category, then selects the new button and
        // takes its data. Passing null leaves no category selected. The method always returns
        // true.
        if (mCurrSelectedCategoryButton != null)
        {
            mCurrSelectedCategoryButton.Selected = false;
            mCurrUICategoryData = null;
        }
        
        mCurrSelectedCategoryButton = pCategoryButton;
        
        if (mCurrSelectedCategoryButton != null)
        {
            mCurrSelectedCategoryButton.Selected = true;
            mCurrUICategoryData = mCurrSelectedCategoryButton.ItemData;
        }
        
        return true;
    }
    
    private void UpdateIdleAnimation()
    {
        // Makeup steps use the makeup pose and, on devices that are not low end, show the makeup
        // background panel.
        if (mData.DressCategoryStepOrders[mCurrDressUICategoryStepIndex] == GameDressMainCategory.Makeup)
        {
            mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterMakeupPoseAnimPlayerData, true, true);
            if (!mGameMainController.IsLowEndDevice)
            {
                mMakeUpBGPanelTransition.gameObject.SetActive(true);
                mMakeUpBGPanelTransition.Appear();
            }
        }
        else
        {
            if (!mGameMainController.IsLowEndDevice)
            {
                // Leaving makeup while its background is shown restores the dress pose and hides
                // the panel. If the panel is already hidden but still active, it is deactivated.
                // Low-end devices have no panel and always get the dress pose.
                if (mMakeUpBGPanelTransition.IsShowed)
                {
                    mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterDressPoseAnimPlayerData, true, true);
                    mMakeUpBGPanelTransition.Disappear();
                }
                else if (mMakeUpBGPanelTransition.IsHided && mMakeUpBGPanelTransition.gameObject.activeInHierarchy)
                {
                    mMakeUpBGPanelTransition.gameObject.SetActive(false);
                }
            }
            else
            {
                mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterDressPoseAnimPlayerData, true, true);
            }
        }
    }
    
    private void SwitchDressUICategoryStep(bool pToNext)
    {
        if (pToNext)
        {
            // Going forward, InitUICategoryStepData may move the index further past empty steps,
            // so the end check comes after it.
            mCurrDressUICategoryStepIndex++;
            if (mCurrDressUICategoryStepIndex < mData.DressCategoryStepOrders.Length)
            {
                InitUICategoryStepData();
            }
            if (mCurrDressUICategoryStepIndex >= mData.DressCategoryStepOrders.Length)
            {
                // Past the last step, the scene moves on to Info if the Ttai scene was entered
                // before, and to Share otherwise.
                mGameMainController.WillSwitchNextScene(
                    mGameMainController.HaveEnteredTtaiScene ? GameSceneId.Info : GameSceneId.Share);
                PlayEnd();
                return;
            }
        }
        else
        {
            // Going back reuses the step data built on the way forward, so it is not rebuilt; steps
            // skipped forward for having no items are skipped again.
            do
            {
                mCurrDressUICategoryStepIndex--;
            } while (mCurrDressUICategoryStepIndex >= 0 && !mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex].HasAvailableIconItemData);
            // Going back from the first step leaves for the main scene.
            if (mCurrDressUICategoryStepIndex < 0)
            {
                mGameMainController.WillSwitchNextScene(GameSceneId.Main);
                PlayEnd();
                return;
            }
        }
        
        var availableUICategoryDatas = mDressUICategoryStepDatas[mCurrDressUICategoryStepIndex].AvailableUICategoryDatas;
        // The first available category is chosen by default. Steps with no items are skipped both
        // ways, so the step here has a category.
        mCurrUICategoryData = availableUICategoryDatas[0];
        // Cleared so that, when the category buttons are rebuilt, SwitchUICategoryButton does not
        // deselect a button from the old grid.
        mCurrSelectedCategoryButton = null;
        
        // Enters DressIconPrepare and hides both panels. PlayUpdate rebuilds them for the new
        // step.
        mPlayStatus = PlayStatus.DressIconPrepare;
        
        UpdateDressPanel(true);
        
        // Switches the idle pose and makeup background to match the step's main category.
        UpdateIdleAnimation();

        if (mData.DressCategoryStepOrders[mCurrDressUICategoryStepIndex] == GameDressMainCategory.Dress)
        {
            mBackButton.SetActive(false);
        }
        else
        {
            mBackButton.SetActive(true);
        }
    }
    
    private void UpdateDressPanel(bool pUpdateCategory)
    {
        // Records whether the category panel must be rebuilt too, then starts hiding the icon
        // panel. That starts the chain through OnDressIconPanelDisappeared and PlayUpdate.
        mUICategoryPanelShouldUpdated = pUpdateCategory;
        mUiDressIconTransition.Disappear();
    }

    private IEnumerator DressIconPanelAppear(float pNormalizedTime, Action pEndAction)
    {
        // Scrolling is disabled while the spring runs and turned back on only after pEndAction has
        // been called.
        var scrollView = mUiDressIconTransition.GetComponent<UIScrollView>();
        scrollView.enabled = false;
        var panel = mUiDressIconTransition.GetComponent<UIPanel>();
        var pos = panel.transform.localPosition;
        // The target Y is the current Y plus the clip offset's Y. SpringPanel moves there with
        // strength 13, and the loop waits for its onFinished.
        pos.y += panel.clipOffset.y;
        var springPanel = SpringPanel.Begin(mUiDressIconTransition.gameObject, pos, 13);
        bool finished = false;
        springPanel.onFinished = () => { finished = true; };
        while (!finished)
        {
            yield return new WaitForEndOfFrame();
        }
        
        if (pEndAction != null) pEndAction();
        
        scrollView.enabled = true;
    }
    private IEnumerator DressIconPanelDisappear(float pNormalizedTime, Action pEndAction)
    {
        var scrollView = mUiDressIconTransition.GetComponent<UIScrollView>();
        scrollView.enabled = false;
        var panel = mUiDressIconTransition.GetComponent<UIPanel>();
        var pos = panel.transform.localPosition;
        // Disappear targets the same point lowered by one clip-region height (baseClipRegion.w).
        pos.y += panel.clipOffset.y - panel.baseClipRegion.w;
        var springPanel = SpringPanel.Begin(mUiDressIconTransition.gameObject, pos, 13);
        bool finished = false;
        springPanel.onFinished = () => { finished = true; };
        while (!finished)
        {
            yield return new WaitForEndOfFrame();
        }
        
        if (pEndAction != null) pEndAction();
        
        scrollView.enabled = true;
    }
    
    private IEnumerator FocusSceneContent(Vector3 pPosition, Vector3 pScale, float pCharacterAngle, float pDuration = -1)
    {
        // A second focus request stops the running one and waits for it to exit before starting.
        if (mContentIsFocusing)
        {
            mContentFocusForceStop = true;
        }
        while (mContentIsFocusing)
        {
            yield return new WaitForEndOfFrame();
        }
        
        mContentIsFocusing = true;
        // The target's X is replaced by the root's current X, so focusing never moves the content
        // sideways.
        pPosition.x = mContentRootTrans.localPosition.x;
        var characterEulerAngles = mCharacterTrans.localEulerAngles;

        characterEulerAngles.y = TallenorGlobalDefs.WrapAngle(characterEulerAngles.y);
        pCharacterAngle = TallenorGlobalDefs.WrapAngle(pCharacterAngle);
        // Both angles are wrapped, and angle is their wrapped difference. It is used only to size
        // the duration.
        float angle = TallenorGlobalDefs.WrapAngle(pCharacterAngle - characterEulerAngles.y);
        
        // With no duration given, time comes from the distance, e.g. a move of 2 gives 0.5, a
        // uniform scale change of 0.3 gives about 0.52, and 45 degrees gives 0.5. The total of
        // about 1.52 is then clamped to between 1 and 2 seconds.
        if (pDuration < 0)
        {
            pDuration = Vector3.Distance(pPosition, mContentRootTrans.localPosition) / 4f;
            pDuration += Vector3.Distance(pScale, mContentRootTrans.localScale);
            pDuration += Mathf.Abs(angle) / 90.0f;
            pDuration = Mathf.Clamp(pDuration, 1, 2);
        }
        
        float time = 0;
        while (time < pDuration)
        {
            yield return new WaitForEndOfFrame();
            
            time += Time.deltaTime;
            pPosition.x = mContentRootTrans.localPosition.x;
            // Each frame lerps from the current values toward the target with t = time /
            // pDuration, so the move slows as it nears the target and reaches it when t hits 1.
            // The character's X and Z rotation are kept.
            mContentRootTrans.localPosition = Vector3.Lerp(mContentRootTrans.localPosition, pPosition, time / pDuration);
            mContentRootTrans.localScale = Vector3.Lerp(mContentRootTrans.localScale, pScale, time / pDuration);
            characterEulerAngles.y = Mathf.Lerp(characterEulerAngles.y, pCharacterAngle, time / pDuration);
            characterEulerAngles.x = mCharacterTrans.localEulerAngles.x;
            characterEulerAngles.z = mCharacterTrans.localEulerAngles.z;
            mCharacterTrans.localEulerAngles = characterEulerAngles;
            
            FitToBackgroundEdges();
            // A drag or pinch start sets the stop flag. The coroutine then leaves the content
            // where it is and clears both flags.
            if (mContentFocusForceStop)
            {
                mContentFocusForceStop = false;
                mContentIsFocusing = false;
                yield break;
            }
        }
        
        // The final values are set exactly, and the edges are fitted once more.
        pPosition.x = mContentRootTrans.localPosition.x;
        mContentRootTrans.localPosition = pPosition;
        mContentRootTrans.localScale = pScale;
        characterEulerAngles.y = pCharacterAngle;
        characterEulerAngles.x = mCharacterTrans.localEulerAngles.x;
        characterEulerAngles.z = mCharacterTrans.localEulerAngles.z;
        mCharacterTrans.localEulerAngles = characterEulerAngles;
        FitToBackgroundEdges();

        mContentIsFocusing = false;
    }
    
    private void FitToBackgroundEdges()
    {
        // Does nothing before the background and content roots exist.
        if (mBackgroundTrans == null || mContentRootTrans == null)
        {
            return;
        }
        
        // Recomputes both edges' current screen Y. If the upper edge is below its rest height, the
        // content root moves up by the world gap. Otherwise, if the lower edge is above its rest
        // height, it moves down. Only one edge is corrected per call, and only along Y.
        float halfBackgroundHeight = mBackgroundTrans.localScale.y * mBackground.height * mBackgroundEdgeRatio / 2;
        
        var backgroundUpperEdgePos = mBackgroundTrans.localPosition;
        backgroundUpperEdgePos.y += halfBackgroundHeight;
        backgroundUpperEdgePos = mBackgroundRootTrans.TransformPoint(backgroundUpperEdgePos);
        var backgroundUpperEdgeScreenPos = mMainCamera.WorldToScreenPoint(backgroundUpperEdgePos);
        
        if (backgroundUpperEdgeScreenPos.y < this.mBackgroundUpperEdgeScreenPosY)
        {
            // The gap is measured at the screen's centre X and at the edge's depth, with X and Z
            // then zeroed.
            var offset = TallenorGlobalDefs.GetWorldPos(mMainCamera, new Vector2(Screen.width / 2, mBackgroundUpperEdgeScreenPosY), backgroundUpperEdgePos.z) - backgroundUpperEdgePos;
            offset.x = 0;
            offset.z = 0;
            mContentRootTrans.position += offset;
            return;
        }
        
        var backgroundLowerEdgePos = mBackgroundTrans.localPosition;
        backgroundLowerEdgePos.y -= halfBackgroundHeight;
        backgroundLowerEdgePos = mBackgroundRootTrans.TransformPoint(backgroundLowerEdgePos);
        var backgroundLowerEdgeScreenPos = mMainCamera.WorldToScreenPoint(backgroundLowerEdgePos);
        
        if (backgroundLowerEdgeScreenPos.y > this.mBackgroundLowerEdgeScreenPosY)
        {
            var offset = TallenorGlobalDefs.GetWorldPos(mMainCamera, new Vector2(Screen.width / 2, mBackgroundLowerEdgeScreenPosY), backgroundLowerEdgePos.z) - backgroundLowerEdgePos;
            offset.x = 0;
            offset.z = 0;
            mContentRootTrans.position += offset;
            return;
        }
    }
    
    private void ResumeDressPlayStatus()
    {
        // DressPlay is the only status in which AllowUITouch and AllowSceneTouch pass.
        mPlayStatus = PlayStatus.DressPlay;
    }
}
