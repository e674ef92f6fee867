/*
 * Scene manager for the level named by yingpengLevelName. InitContent hides and freezes the shared
 * character, builds a one-role animation flow and a disabled camera follower, then runs
 * SwitchToYingpengFlowMode. When the flow ends in YingpengFlow status, the scene asks for
 * Photo_ImageCamera and ends play. mPlayStatus and mIsScreenshotCapturing gate button clicks, the
 * back key and touch gestures. CleanContent reverses InitContent's changes and restores the
 * default music.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Game/Global/Scene Manager - Main")]
public class GameYingpengSceneManger : GameSceneManagerBase
{
	public string yingpengLevelName = "Yingpeng";

	public string screenshotCaptureObjectPrefabName = "common_screenshot_capture";
	
	public GameTtaiContentType[] roleTypes;
	
	public GameObject[] roleObjectPrefabs;
	
	/// <summary>
	/// SwitchMode covers the transition coroutine; buttons, back key and touch all ignore input
	/// then.
	/// </summary>
	private PlayStatus mPlayStatus = PlayStatus.None;
	
	private GameData mData;
	
	private Transform mCharacterRootTrans;
	
	private Transform mCharacterTrans;
	
	private TallenorSceneObjectShadow mCharacterShadow;
	
	private TallenorRoleIdleAnimationPlayer mCharacterAnimationPlayer;
	
	private Dictionary<GameTtaiContentType, GameObject> mRoleObjects;
	
	private TallenorSceneRoleAnimationFlowController mAnimFlowController;
	
	private List<TallenorSceneRoleAnimFlowClipInfo[]> mCurrAnimFlowInfos;
	
	private GameYingpengFlowClipType mCurrFlowClipType;
	
	private TallenorAnimationFlowRole[] mAnimFlowRoles;
	
	private TallenorSceneObjectFollow mCameraFollow;
	
	private NavMeshAgent mCharacterRootAgent;
	
	private bool mCharacterIsWalking;
	
	private bool mCharacterIsStopping;
	
	private Vector3 mMainCameraOriginPos;
	
	private Quaternion mMainCameraOriginRotation;
	
	private Vector3 mCharacterRootOriginPos;
	
	private Vector3 mCharacterRootOriginScale;
	
	private GameScreenshotCapture mGameScreenshotCapture;
	
	private bool mIsScreenshotCapturing;
	
	private GameObject mEnvironmentRootObj;
	
	private bool mHasWaitingContent;
	
	private Vector3 mExpectedMovePoint;
	
	private GameObject mScreenShotButton;
	
	private enum PlayStatus
	{
		None = 0,
		YingpengFlow = 1,
		FreeWalk = 2,
		SwitchMode = 3
	}
	
	/// <summary>
	/// RecordInitSceneInfos and InitContent dereference the character fields cached here, so they
	/// rely on this setter having run with a controller.
	/// </summary>
	public override ITallenorSceneManagerController MainController
	{
		set
		{
			base.MainController = value;
			if (mGameMainController != null)
			{
				mCharacterRootTrans = mGameMainController.SceneCharacterRootTrans;
				mCharacterTrans = mGameMainController.SceneCharacterTrans;
				mCharacterAnimationPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
				if (mCharacterAnimationPlayer == null)
				{
					mCharacterAnimationPlayer = mCharacterTrans.gameObject.AddComponent<TallenorRoleIdleAnimationPlayer>();
				}
			}
		}
	}
	
	protected override void Init()
	{
		base.Init();
		mData = GameData.SharedData;
		// Loads the level by name, replacing the scene that is currently loaded.
		Application.LoadLevel(yingpengLevelName);
	}

	protected override void Clean()
	{
		// Loading "Empty" unloads the level before the base class cleans up.
		Application.LoadLevel("Empty");
		base.Clean();
	}
	
	protected override void InitSceneElementTypes()
	{
		base.InitSceneElementTypes();
		mOwnedSceneElementTypes |= SceneElementType.UI | SceneElementType.Content;
	}
	
	protected override void RecordInitSceneInfos()
	{
		base.RecordInitSceneInfos();
		// Saved so ResumeInitSceneInfos can restore them. Camera scale is not saved and is reset
		// to one there.
		mMainCameraOriginPos = mMainCamera.transform.localPosition;
		mMainCameraOriginRotation = mMainCamera.transform.localRotation;
		mCharacterRootOriginPos = mCharacterRootTrans.localPosition;
		mCharacterRootOriginScale = mCharacterRootTrans.localScale;
	}
	
	protected override void ResumeInitSceneInfos()
	{
		if (mMainCamera != null)
		{
			mMainCamera.transform.localPosition = mMainCameraOriginPos;
			mMainCamera.transform.localRotation = mMainCameraOriginRotation;
			mMainCamera.transform.localScale = Vector3.one;
		}
		if (mCharacterRootTrans != null)
		{
			mCharacterRootTrans.localPosition = mCharacterRootOriginPos;
			mCharacterRootTrans.localScale = mCharacterRootOriginScale;
		}
		base.ResumeInitSceneInfos();
	}
	
	protected override bool IsSceneReadyForExit
	{
		get { return base.IsSceneReadyForExit; }
	}
	
	protected override void InitContent()
	{
		base.InitContent();
		
		mGameMainController.StopBgMusic();

		mCharacterRootTrans.gameObject.SetActive(true);
		
		mCharacterTrans.localPosition = Vector3.zero;
		mCharacterTrans.localRotation = Quaternion.identity;
		mCharacterTrans.localScale = Vector3.one;
		
		// Expects the character root to carry a WindowAutoYaw; it is disabled for this scene and
		// enabled again in CleanContent.
		WindowAutoYaw characterWindowAutoYaw = mCharacterRootTrans.GetComponent<WindowAutoYaw>();
		characterWindowAutoYaw.enabled = false;
		
		mCharacterAnimationPlayer.enabled = false;
		// Activated briefly because GetComponentInChildren skips inactive objects by default. The
		// character is left inactive again afterwards.
		mCharacterTrans.gameObject.SetActive(true);
		
		mCharacterShadow = mCharacterTrans.GetComponentInChildren<TallenorSceneObjectShadow>();
		if (mCharacterShadow != null)
		{
			mCharacterShadow.gameObject.SetActive(false);
		}
		mCharacterTrans.gameObject.SetActive(false);
		
		InitTtaiRoles();

		mAnimFlowController = GetComponent<TallenorSceneRoleAnimationFlowController>();
		if (mAnimFlowController == null)
		{
			mAnimFlowController = this.gameObject.AddComponent<TallenorSceneRoleAnimationFlowController>();
		}
		
		mAnimFlowRoles = new TallenorAnimationFlowRole[1];
		// The flow drives a single role: the shared character, animated through its root bone.
		mAnimFlowRoles[0] = new TallenorAnimationFlowRole(mCharacterTrans.gameObject, mData.CharacterRootBoneName);
		
		mCurrFlowClipType = GameYingpengFlowClipType.None;
		
		mCameraFollow = mMainCamera.GetComponent<TallenorSceneObjectFollow>();
		if (mCameraFollow == null)
		{
			mCameraFollow = mMainCamera.gameObject.AddComponent<TallenorSceneObjectFollow>();
		}
		// Follows the root with a 4-unit vertical offset, at a distance of 10 to 100 and an
		// elevation of 0 to 85. The mask 1 << 12 selects only layer 12 as an obstruction. It
		// starts disabled, but drag and pinch still call Rotate and Zoom on it.
		mCameraFollow.SetFollowTarget(mCharacterRootTrans, new Vector3(0, 4.0f, 0));
		mCameraFollow.followDistanceMin = 10.0f;
		mCameraFollow.followDistanceMax = 100.0f;
		mCameraFollow.rotationElevationAngleMin = 0.0f;
		mCameraFollow.rotationElevationAngleMax = 85.0f;
		mCameraFollow.obstructionLayerMask = 1 << 12;
		mCameraFollow.enabled = false;
		
		mEnvironmentRootObj = GameObject.FindWithTag("Environment");

		StartCoroutine(SwitchToYingpengFlowMode());
	}

	protected void InitTtaiRoles()
	{
	}

	protected override void CleanContent()
	{
		// Set first so that OnAnimFlowEnd, which needs YingpengFlow, ignores any late flow end
		// during cleanup.
		mPlayStatus = PlayStatus.None;
		
		mEnvironmentRootObj = null;
		
		if (mCharacterRootAgent != null)
		{
			Destroy(mCharacterRootAgent);
			mCharacterRootAgent = null;
		}
		
		if (mCameraFollow != null)
		{
			Destroy(mCameraFollow);
			mCameraFollow = null;
		}
		
		// Stops and unloads the character's flow clip before the default music resumes.
		StopAnimFlowAudio();
		
		if (mGameMainController != null)
		{
			mGameMainController.PlayBgMusic(mData.BgMusicContentInfo(GameBgMusicType.Default), true);
		}
		
		mCurrFlowClipType = GameYingpengFlowClipType.None;
		
		if (mAnimFlowController != null)
		{
			mAnimFlowController.AnimFlowStop();
			mAnimFlowController = null;
		}
		
		mAnimFlowRoles = null;
		
		// Destroys any role objects and drops the dictionary.
		if (mRoleObjects != null)
		{
			foreach(GameObject roleObj in mRoleObjects.Values)
			{
				if (roleObj != null)
				{
					Destroy(roleObj);
				}
			}
			mRoleObjects = null;
		}
		
		if (mCharacterAnimationPlayer != null)
		{
			mCharacterAnimationPlayer.enabled = true;
		}
		
		if (mCharacterRootTrans != null)
		{
			WindowAutoYaw characterWindowAutoYaw = mCharacterRootTrans.GetComponent<WindowAutoYaw>();
			characterWindowAutoYaw.enabled = true;
		}
		
		if (mCharacterRootTrans != null)
		{
			// Hides the character root and shows the shadow again, undoing InitContent.
			mCharacterRootTrans.gameObject.SetActive(false);
		}
		if (mCharacterShadow != null)
		{
			mCharacterShadow.gameObject.SetActive(true);
		}
		
		base.CleanContent();
	}

	protected override void InitUI()
	{
		base.InitUI();
		
		// Every sprite button under the UI root routes clicks and presses to this scene's
		// handlers.
		GameUISpriteIDButton[] sprBtns = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
		foreach (GameUISpriteIDButton btn in sprBtns)
		{
			btn.onWidgetClicked += OnSpriteButtonClicked;
			btn.onWidgetPressed += OnSpriteButtonPressed;
		}
		
		mGameScreenshotCapture = null;
		mIsScreenshotCapturing = false;
		// GameObject.Find only finds active objects. This button is hidden during screenshot
		// capture and shown again when it finishes.
		mScreenShotButton = GameObject.Find("Sprite_screencaptureshot");
	}

	public override void SwitchSceneSound(bool pEnabled)
	{
		base.SwitchSceneSound(pEnabled);
		
		if (mEnvironmentRootObj != null)
		{
			// Acts only when music is off: any playing AudioSource under the Environment-tagged
			// object is stopped.
			if (!mMainController.MusicIsOn)
			{
				AudioSource[] audioSources = mEnvironmentRootObj.GetComponentsInChildren<AudioSource>();
				if (audioSources != null)
				{
					foreach (AudioSource audioSource in audioSources)
					{
						if (audioSource.isPlaying)
						{
							audioSource.Stop();
						}
					}
				}
			}
		}
	}

	protected override void PlayEnd()
	{
		mPlayStatus = PlayStatus.None;
		
		base.PlayEnd();
	}

	/// <summary>
	/// Returns true when the back key is handled. Outside ScenePlay, or in None or SwitchMode, it
	/// returns false. During capture the key goes to the capture object; otherwise the scene asks
	/// for Dress and ends play.
	/// </summary>
	public override bool ProcessBackEvent()
	{
		if (base.ProcessBackEvent())
		{
			return true;
		}
		else if (mSceneStatus != SceneStatus.ScenePlay)
		{
			return false;
		}
		else if (!(mPlayStatus == PlayStatus.YingpengFlow || mPlayStatus == PlayStatus.FreeWalk))
		{
			return false;
		}
		else if (mIsScreenshotCapturing)
		{
			if (mGameScreenshotCapture != null)
			{
				mGameScreenshotCapture.ProcessBackEvent();
			}
		}
		else
		{
			GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Dress);
			PlayEnd();
		}
		return true;
	}

	private void OnSpriteButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
	{
		if (!(mPlayStatus == PlayStatus.YingpengFlow || mPlayStatus == PlayStatus.FreeWalk))
		{
			return;
		}
		if (mIsScreenshotCapturing)
		{
			return;
		}
		
		GameUISpriteIDButton spButton = (GameUISpriteIDButton)pButton;
		switch (spButton.buttonId)
		{
		case GameButtonId.Common_Back:
			GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Dress);
			PlayEnd();
			break;
		case GameButtonId.Common_Shoot:
			// Character audio is paused here and resumed in OnScreenshotProcessFinished.
			mCharacterTrans.audio.Pause();
			// Allows only one capture object at a time.
			if (mGameScreenshotCapture == null)
			{
				mScreenShotButton.SetActive(false);
				GameObject screenshotCaptureObj = Instantiate(Resources.Load(screenshotCaptureObjectPrefabName)) as GameObject;
				if (screenshotCaptureObj != null)
				{
					mGameScreenshotCapture = screenshotCaptureObj.GetComponent<GameScreenshotCapture>();
					mGameScreenshotCapture.onScreenshotProcessFinished += OnScreenshotProcessFinished;
					
					// The flow is paused only in flow mode, matching the resume in
					// OnScreenshotProcessFinished.
					if (mPlayStatus == PlayStatus.YingpengFlow)
					{
						mAnimFlowController.AnimFlowPause(true);
					}
					
					mIsScreenshotCapturing = true;
				}
			}
			break;
		case GameButtonId.Ttai_Replay:
			// Replay works only from FreeWalk and goes through the fading branch of
			// SwitchToYingpengFlowMode.
			if (mPlayStatus == PlayStatus.FreeWalk)
			{
				StartCoroutine(SwitchToYingpengFlowMode());
			}
			break;
		}
		return;
	}
	
	private void OnSpriteButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
	{
		if (!(mPlayStatus == PlayStatus.YingpengFlow || mPlayStatus == PlayStatus.FreeWalk))
		{
			return;
		}
		if (mIsScreenshotCapturing)
		{
			return;
		}
		
		// Mirrors the pointer's down state onto the button, except during capture or in None or
		// SwitchMode.
		pButton.Pressed = pIsDown;
	}

	protected override void InitSceneGestureTypes()
	{
		base.InitSceneGestureTypes();
		
		mValidGestureTypes |= TallenorGestureType.Tap | TallenorGestureType.Drag | TallenorGestureType.Pinch;
	}
	
	protected override bool AllowSceneTouch
	{
		get
		{
			// Touch gestures reach this scene only in FreeWalk and never during capture.
			if (mPlayStatus != PlayStatus.FreeWalk || mIsScreenshotCapturing)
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
		
		Ray pickRay = mMainCamera.ScreenPointToRay(pTapGesture.Position);
		RaycastHit pickHit;
		// Casts up to the far clip plane against layers 12 and 13 (bits combined). A hit consumes
		// the tap.
		if (Physics.Raycast(pickRay, out pickHit, mMainCamera.farClipPlane, (1 << 12) | (1 << 13)))
		{
			return true;
		}

		return false;
	}
	
	protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
	{
		if (base.ProcessSceneDragAfterBase(pDragGesture))
		{
			return true;
		}
		
		switch (pDragGesture.Phase)
		{
		case ContinuousGesturePhase.Updated:
			// Halves the drag and flips y; for example, a delta of (10, 4) rotates by (5, -2).
			// Drags are always reported as handled.
			Vector2 rotation = pDragGesture.DeltaMove * 0.5f;
			rotation.y = -rotation.y;
			mCameraFollow.Rotate(rotation);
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
		case ContinuousGesturePhase.Updated:
			// Negated and halved, so a pinch delta of 6 zooms by -3.
			mCameraFollow.Zoom(-pPinchGesture.Delta * 0.5f);
			break;
		}
		
		return true;
	}

	/// <summary>
	/// Callback from the capture object. It undoes what Common_Shoot did and asks the controller to
	/// clean assets.
	/// </summary>
	private void OnScreenshotProcessFinished()
	{
		mGameScreenshotCapture = null;
		mGameMainController.RequestCleanAssets();
		
		mIsScreenshotCapturing = false;
		if (mPlayStatus == PlayStatus.YingpengFlow)
		{
			mAnimFlowController.AnimFlowPause(false);
		}
		
		mCharacterTrans.audio.Play();
		mScreenShotButton.SetActive(true);
	}

	private IEnumerator SwitchToYingpengFlowMode()
	{
		// A fade happens only when coming from FreeWalk; the first entry from InitContent starts
		// the flow directly.
		bool isFading = (mPlayStatus == PlayStatus.FreeWalk);
		
		mPlayStatus = PlayStatus.SwitchMode;
		
		if (isFading)
		{
			isFading = true;
			// Waits for the mask to fade to white before changing camera, agent and role bindings
			// out of sight.
			yield return StartCoroutine(mGameMainController.MainScreenMask.FadeMask(Color.white, 1.0f));

			mCameraFollow.enabled = false;
			mCharacterRootAgent.enabled = false;
			
			UnbindRolesFromCharacterBone();
		}
		
		// Resets the content root so the flow plays from its default pose.
		mContentRootTrans.localPosition = Vector3.zero;
		mContentRootTrans.localRotation = Quaternion.identity;
		mContentRootTrans.localScale = Vector3.one;
		
		mCharacterAnimationPlayer.enabled = false;

		if (isFading)
		{
			// Fades the mask back to transparent white while the flow starts.
			mGameMainController.ScreenFadeMask(new Color(1, 1, 1, 0), 10.0f);
		}
		
		AnimFlowStart(GameYingpengFlowClipType.Yingpeng);
		
		mPlayStatus = PlayStatus.YingpengFlow;
	}
	
	/// <summary>
	/// Adds an inactive child from the prefab and loads the role's model if info is given.
	/// AlwaysAnimate keeps animation running when the object is off screen.
	/// </summary>
	private GameObject InstanceSceneRole(GameObject pParent, GameObject pBasicPrefab, GameTtaiRoleInfo pRoleInfo)
	{
		GameObject obj = TallenorGlobalDefs.AddChild(pParent, pBasicPrefab);
		
		if (pRoleInfo != null)
		{
			mGameMainController.LoadGameObjectModel(obj, pRoleInfo.ResourceName);
		}

		obj.animation.cullingType = AnimationCullingType.AlwaysAnimate;
		obj.animation.Stop();
		obj.SetActive(false);
		
		return obj;
	}
	
	private void AnimFlowStart(GameYingpengFlowClipType pAnimFlowClipType)
	{
		mCurrFlowClipType = pAnimFlowClipType;
		// The chosen list must hold at least one clip set; one is picked at random, for example
		// index 0 to 2 when Count is 3.
		mCurrAnimFlowInfos = mData.AvailableRoleAnimFlowClipInfo(mCurrFlowClipType);
		
		switch(mCurrFlowClipType)
		{
		case GameYingpengFlowClipType.Yingpeng:
			// Only the Yingpeng clip type has its own music.
			mGameMainController.PlayBgMusic(mData.BgMusicContentInfo(GameBgMusicType.YingpengFlow), false);
			break;
		}
		
		mAnimFlowController.AnimFlowPlay(mAnimFlowRoles, mMainCamera, mCurrAnimFlowInfos[Random.Range(0, mCurrAnimFlowInfos.Count)], false, false, OnAnimFlowEnd, OnAnimFlowClipChanged);
	}
	
	private void OnAnimFlowEnd()
	{
		// Ignores ends that arrive after the status changed, such as during cleanup or a mode
		// switch.
		if (mPlayStatus != PlayStatus.YingpengFlow)
		{
			return;
		}
		
		switch(mCurrFlowClipType)
		{
		case GameYingpengFlowClipType.Yingpeng:
			mCurrFlowClipType = GameYingpengFlowClipType.None;
			mGameMainController.WillSwitchNextScene(GameSceneId.Photo_ImageCamera);
			PlayEnd();
			break;
		}
	}
	
	/// <summary>
	/// Does nothing if music is off, the character has no AudioSource, or the clip is missing from
	/// Resources. The default volume is 0.7 and looping is off.
	/// </summary>
	private void PlayAnimFlowAudio(string pAudioResName, bool pIsLooped = false, float pAudioVolume = 0.7f)
	{
		if (!mMainController.MusicIsOn)
		{
			return;
		}
		
		AudioSource audioSource = mCharacterTrans.audio;
		if (audioSource == null)
		{
			return;
		}
		AudioClip audioClip = Resources.Load(pAudioResName, typeof(AudioClip)) as AudioClip;
		if (audioClip == null)
		{
			return;
		}
		
		audioSource.volume = pAudioVolume;
		audioSource.clip = audioClip;
		audioSource.loop = pIsLooped;
		audioSource.Play();
	}
	
	/// <summary>
	/// The null checks let cleanup call this after the character or clip is gone. Unloading the
	/// clip frees the asset loaded by PlayAnimFlowAudio.
	/// </summary>
	private void StopAnimFlowAudio()
	{
		if (mCharacterTrans == null)
		{
			return;
		}
		AudioSource audioSource = mCharacterTrans.audio;
		if (audioSource == null)
		{
			return;
		}
		if (audioSource.clip == null)
		{
			return;
		}
		audioSource.Stop();
		audioSource.loop = false;
		Resources.UnloadAsset(audioSource.clip);
		audioSource.clip = null;
	}
	
	private void OnAnimFlowClipChanged(bool pCanSwitchCamera)
	{
		
	}
	
	/// <summary>
	/// Expects mRoleObjects to be set. Each role stops its idle and legacy animation and is put at
	/// the character root with an identity local transform.
	/// </summary>
	private void UnbindRolesFromCharacterBone()
	{
		foreach (GameObject roleObj in mRoleObjects.Values)
		{
			TallenorRoleIdleAnimationPlayer roleAnimationPlayer = roleObj.GetComponent<TallenorRoleIdleAnimationPlayer>();
			if (roleAnimationPlayer != null)
			{
				roleAnimationPlayer.StopAnimation();
				roleAnimationPlayer.enabled = false;
			}
			roleObj.transform.parent = mCharacterRootTrans;
			roleObj.transform.localPosition = Vector3.zero;
			roleObj.transform.localRotation = Quaternion.identity;
			roleObj.transform.localScale = Vector3.one;
			
			roleObj.animation.Stop();
		}
	}
}
