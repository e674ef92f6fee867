/*
 * Runs the main menu scene. On UI setup it replaces the background texture and, on devices that
 * are not low-end, places the star effects per language. It also wires up the music and sprite
 * buttons, hides buttons based on the more-games setting, and hides the scene character. PlayStart
 * sets the status to Play, starts the default music and reveals the start button, and PlayEnd sets
 * it back to None. Button handlers and this class's own back handling act only in Play status. The
 * parental-gate coroutine holds the status at VerifyParentalGate until it finishes, which blocks
 * further input during the check.
 */
using UnityEngine;
using System.Collections;

[AddComponentMenu("Game/Global/Scene Manager - Main")]
public class GameMainSceneManager : GameSceneManagerBase {
    /// <summary>
    /// Name passed to LoadResourceMatchDevice; if nothing loads, the existing background texture is
    /// left untouched.
    /// </summary>
    public string backgroundResourceName = "main_bg";

    // Play平台下的开始音效
    public AudioClip startAudio;

    // 按钮状态
    private enum PlayStatus
    {
        /// <summary>
        /// The field's default value, so every handler ignores input until PlayStart runs.
        /// </summary>
        None = 0,
        Play,
        VerifyParentalGate,
    }

    /// <summary>
    /// Single input gate checked by all four button handlers and by ProcessBackEvent; written by
    /// PlayStart, PlayEnd and the parental-gate coroutine.
    /// </summary>
    private PlayStatus mPlayStatus;

    private GameUISwitchSpriteIDButton mMusicButton;
    /// <summary>
    /// The start button's transition player: it is deactivated in InitUI and re-activated with
    /// Appear in PlayStart, so its entrance animation plays when play begins.
    /// </summary>
    private TallenorUITransitionPlayer mStartButtonTransPlayer;
	
    protected override void InitSceneElementTypes() {
        base.InitSceneElementTypes();
        // The |= adds UI to whatever element types the base already set, rather than replacing
        // them.
        mOwnedSceneElementTypes |= TallenorSceneManagerBase.SceneElementType.UI;
    }
	
    protected override void InitUI() {
        base.InitUI();
        
		//背景替换
        Transform bgTrans = GameObject.Find("BackGround").transform;
        if (bgTrans != null)
        {
            // Runs only when the BackGround object exists; on a loaded texture, the UV rect is
            // reset to show the whole image and the widget is fixed at 1366x768.
            Texture texture = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<Texture>(backgroundResourceName);
            if (texture != null)
            {
                bgTrans.GetComponent<UITexture>().mainTexture = texture;
                bgTrans.GetComponent<UITexture>().uvRect = new Rect(0f, 0f, 1f, 1f);
                bgTrans.GetComponent<UITexture>().SetDimensions(1366, 768);
            }
        }

		//替换MORE GAMES图标所对应的星星位置
        if (!mGameMainController.IsLowEndDevice)
        {
            // Star and tween effects are switched on only for devices that are not low-end;
            // low-end devices keep them as authored.
            TweenColor[] twColors = GameObject.Find("Anchor (BottomRight)").GetComponentsInChildren<TweenColor>();
            foreach (TweenColor twColor in twColors)
            {
                if (!twColor.enabled) { twColor.enabled = true; }
            }

            if (GamePluginManager.ShareManager.Language == GameLanguage.ChineseSimplified)
            {
                // Each tagged star i gets localPos[i], pairing by the order FindGameObjectsWithTag
                // returns, so there must be no more tagged stars than the 13 entries.
                Vector3[] localPos = {
                    new Vector3(-170, 645, 0),
                    new Vector3(108, 617, 0),
                    new Vector3(-2, 639, 0),
                    new Vector3(44, 582, 0),
                    new Vector3(355, 603, 0),
                    new Vector3(285, 619, 0),
                    new Vector3(213, 534, 0),
                    new Vector3(111, 557, 0),
                    new Vector3(-192, 450, 0),
                    new Vector3(-299, 479, 0),
                    new Vector3(-82, 562, 0),
                    new Vector3(-215, 560, 0),
                    new Vector3(-220, 585, 0),
                };

                GameObject[] stars = GameObject.FindGameObjectsWithTag("StarEffect");
                if (stars != null)
                {
                    for (int i = 0; i < stars.Length; ++i)
                    {
                        stars[i].transform.localPosition = localPos[i];
                    }
                }
            }
            else if (GamePluginManager.ShareManager.Language == GameLanguage.English)
            {
                // Same pairing as the Chinese layout; languages other than these two leave the
                // stars at their authored positions.
                Vector3[] localPos = {
                    new Vector3(-131, 661, 0),
                    new Vector3(152, 673, 0),
                    new Vector3(-56, 643, 0),
                    new Vector3(91, 593, 0),
                    new Vector3(322, 597, 0),
                    new Vector3(265, 617, 0),
                    new Vector3(197, 513, 0),
                    new Vector3(92, 560, 0),
                    new Vector3(-198, 453, 0),
                    new Vector3(-318, 478, 0),
                    new Vector3(-83, 564, 0),
                    new Vector3(-164, 569, 0),
                    new Vector3(-192, 586, 0),
                };

                GameObject[] stars = GameObject.FindGameObjectsWithTag("StarEffect");
                if (stars != null)
                {
                    for (int i = 0; i < stars.Length; ++i)
                    {
                        stars[i].transform.localPosition = localPos[i];
                    }
                }
            }
        }

        // The first switch button under the UI root is treated as the music button.
        mMusicButton = mUiRootTrans.GetComponentInChildren<GameUISwitchSpriteIDButton>();
        mMusicButton.onWidgetClicked += OnSwitchSpriteButtonClicked;
        mMusicButton.onWidgetPressed += OnSwitchSpriteButtonPressed;

        // With the parental gate on, the music button moves 1/20 of its distance toward the centre
        // line and keeps its side, e.g. x = -400 gives offset 380 and x = -380.
        if (GamePluginManager.ShareManager.IsParentalGateEnabled) {
            Vector3 pos = mMusicButton.transform.localPosition;
            float offset = Mathf.Abs(pos.x) * 19 / 20;
            if (pos.x > 0) {
                pos.x = offset;
            } else {
                pos.x = -offset;
            }
            mMusicButton.transform.localPosition = pos;
        }

        // Hidden buttons hit continue and never get handlers: ForParents is hidden when more games
        // are enabled, and MoreGame and Facebook are hidden when they are not.
        GameUISpriteIDButton[] sBtns = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
        foreach (GameUISpriteIDButton sBtn in sBtns) {
            if (GamePluginManager.ShareManager.IsMoreGameEnabled) {
                if (sBtn.buttonId == GameButtonId.Main_ForParents) {
                    sBtn.gameObject.SetActive(false);
                    continue;
                }
            } else {
                switch (sBtn.buttonId) {
                    case GameButtonId.Main_MoreGame:
                    case GameButtonId.Main_Facebook:
                        sBtn.gameObject.SetActive(false);
                        continue;
                }
            }

            // 开始按钮要保留动画
            if( sBtn.buttonId == GameButtonId.Main_Start ) {
                // The start button object is deactivated here and shown again by PlayStart.
                mStartButtonTransPlayer = sBtn.GetComponent<TallenorUITransitionPlayer>();
                if( mStartButtonTransPlayer != null ) {
                    mStartButtonTransPlayer.gameObject.SetActive(false);
                }
            }

            sBtn.onWidgetClicked += OnSpriteButtonClicked;
            sBtn.onWidgetPressed += OnSpriteButtonPressed;
        }

        //去掉主界面角色的idle动画
		TallenorDressController.SharedController.StopCharacterIdleAnimation(true);
		// The main scene shows no character, so its root is deactivated after its idle animation
		// is stopped.
		GameMainController.SharedController.SceneCharacterRootTrans.gameObject.SetActive(false);
    }

    /// <summary>
    /// Undoes the InitUI subscriptions while the UI root still exists, then lets the base clean up.
    /// </summary>
    protected override void CleanUI() {
        if (mUiRootTrans != null) {
            mMusicButton.onWidgetClicked -= OnSwitchSpriteButtonClicked;
            mMusicButton.onWidgetPressed -= OnSwitchSpriteButtonPressed;

            GameUISpriteIDButton[] sBtns = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
            foreach (GameUISpriteIDButton sBtn in sBtns) {
                sBtn.onWidgetClicked -= OnSpriteButtonClicked;
                sBtn.onWidgetPressed -= OnSpriteButtonPressed;
            }
        }
        
        base.CleanUI();
    }

    public override void SwitchSceneSound(bool pEnabled) {
        base.SwitchSceneSound(pEnabled);
        // The button mirrors the sound state, and its UIPlaySound component is enabled exactly
        // when sound is off.
        mMusicButton.IsOn = pEnabled;
        mMusicButton.GetComponent<UIPlaySound>().enabled = !pEnabled;
    }

    protected override void PlayStart() {
        base.PlayStart();
        // Status becomes Play after the base start, opening all button handlers.
        mPlayStatus = PlayStatus.Play;

        GameMainController.SharedController.PlayBgMusic(GameData.SharedData.BgMusicContentInfo(GameBgMusicType.Default));
        GamePluginManager.ShareManager.ShowMoreApps(true);

        // 开始按钮要保留动画
        if (mStartButtonTransPlayer != null) {
            // Activation must come before Appear because InitUI left the object inactive.
            mStartButtonTransPlayer.gameObject.SetActive(true);
            mStartButtonTransPlayer.Appear();
        }
    }
    
    protected override void PlayEnd() {
        // Status drops to None first, so clicks arriving during the exit are ignored.
        mPlayStatus = PlayStatus.None;
        GamePluginManager.ShareManager.ShowMoreApps(false);

        //播放点击开始按钮音效
        if( mMainController.MusicIsOn && startAudio != null && audio != null ) {
            audio.PlayOneShot(startAudio);
        }
        
        base.PlayEnd();
    }
    
    /// <summary>
    /// The base gets first refusal; otherwise back is consumed only in Play status, where it asks
    /// the controller to end the game. Before start, after PlayEnd or during the parental gate, it
    /// returns false.
    /// </summary>
    public override bool ProcessBackEvent() {
        if( base.ProcessBackEvent() ) {
            return true;
        }
        
        if (mPlayStatus != PlayStatus.Play ) {
            return false;
        }
        
        GameMainController.SharedController.WantEndGame();
        return true;
    }

    
    /// <summary>
    /// Only the Main_Music id does anything: it flips the controller's MusicIsOn flag.
    /// </summary>
    private void OnSwitchSpriteButtonClicked(TallenorUIWidget<TallenorUISwitchSpriteButtonData> pButton) {
        if (mPlayStatus != PlayStatus.Play ) {
            return;
        }
        
        GameUISwitchSpriteIDButton gameButton = (GameUISwitchSpriteIDButton)pButton;
        switch (gameButton.buttonId) {
            case GameButtonId.Main_Music: {
                mMainController.MusicIsOn = !mMainController.MusicIsOn;
                break;
            }
        }
    }
    private void OnSwitchSpriteButtonPressed(TallenorUIWidget<TallenorUISwitchSpriteButtonData> pButton, bool pIsDown) {
        if (mPlayStatus != PlayStatus.Play ) {
            return;
        }
        
        // The pressed visual just mirrors the touch state, and only while in Play.
        pButton.Pressed = pIsDown;
    }
    
    /// <summary>
    /// Start requests the Dress scene and calls PlayEnd, which sets the status to None so later
    /// clicks are dropped. ForParents, Facebook and MoreGame go through the parental gate, while
    /// Contest opens directly.
    /// </summary>
    private void OnSpriteButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton) {
        if (mPlayStatus != PlayStatus.Play ) {
            return;
        }
        
        GameUISpriteIDButton gameButton = (GameUISpriteIDButton)pButton;
        switch (gameButton.buttonId) {
            case GameButtonId.Main_Start: {
                GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Dress);
                PlayEnd();
                break;
            }
            case GameButtonId.Main_Contest: {
                GamePluginManager.ShareManager.WebViewShowContest();
                break;
            }
            case GameButtonId.Main_ForParents : {
                StartCoroutine(VerifyParentalGateAndProcessAction(GamePluginManager.ShareManager.ShowForParents));
                break;
            }
            case GameButtonId.Main_Facebook: {
                StartCoroutine(VerifyParentalGateAndProcessAction(GamePluginManager.ShareManager.WebViewShowFacebook));
                break;
            }
            case GameButtonId.Main_MoreGame: {
                StartCoroutine(VerifyParentalGateAndProcessAction(GamePluginManager.ShareManager.WebViewShowMoreGames));
                break;
            }
        }
    }
    private void OnSpriteButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown) {
        if (mPlayStatus != PlayStatus.Play ) {
            return;
        }

        pButton.Pressed = pIsDown;
    }

    /// <summary>
    /// A null action exits before the status changes. Otherwise the status is held at
    /// VerifyParentalGate, so handlers and back are blocked until the check completes.
    /// </summary>
    private IEnumerator VerifyParentalGateAndProcessAction(System.Action pAction) {
        if (pAction == null) {
            yield break;
        }

        mPlayStatus = PlayStatus.VerifyParentalGate;
        // With the gate disabled, isVerified starts true and the action runs at once without
        // yielding.
        bool isVerified = !GamePluginManager.ShareManager.IsParentalGateEnabled;
        if (!isVerified) {
            // Waits for the gate coroutine to finish; its callback writes the result into
            // isVerified.
            yield return StartCoroutine(GamePluginManager.ShareManager.ShowParentalGate((bool pIsVerified) => {
                isVerified = pIsVerified;
            }));
        }
        if (isVerified) {
            pAction();
        }
        // Status returns to Play whether the check passed or failed.
        mPlayStatus = PlayStatus.Play;
    }
}
