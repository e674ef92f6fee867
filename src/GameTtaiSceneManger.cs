/*
 * Drives a scene in which a dressed main character and a set of dressed extra actors perform a
 * scripted show, after which the player walks the character around freely. InitContent prepares
 * the character, actors, navigation agent, following camera and environment interactions, then
 * starts CharacterRandomDress. That coroutine chains into SwitchToTtaiFlowMode, then StoogeStart,
 * then the animation flow. OnAnimFlowEnd moves on to PlayTallenorPoseAnimation, a second flow, and
 * finally SwitchToFreeWalkMode. mPlayStatus is the shared gate read by PlayUpdate, the button
 * handlers, the gesture handlers and the callbacks, so that input and callbacks only act in the
 * matching mode. CleanContent unsubscribes, destroys and restores what InitContent set up.
 */
using UnityEngine;
using System;   
using System.Collections;
using System.Collections.Generic;
using TallenorCommon.EmbeddedAdvertising;

[AddComponentMenu("Game/Global/Scene Manager - Main")]
public class GameTtaiSceneManger : GameSceneManagerBase
{
	/// <summary>
	/// TtaiFlow and FreeWalk are the only states in which PlayUpdate, the button handlers and the
	/// gestures do anything. SwitchMode is held while a mode-change coroutine is fading or
	/// rebinding, so input arriving mid-transition is ignored. None holds before the first switch
	/// and after PlayEnd or CleanContent.
	/// </summary>
	private enum PlayStatus
	{
		None = 0,
		TtaiFlow = 1,
		FreeWalk,
		SwitchMode
	}
	
	// content for animation flow
	private PlayStatus mPlayStatus = PlayStatus.None;
	private GameData mData = null;	
	private Transform mCharacterRootTrans = null;
	private Transform mCharacterTrans = null;
	private Transform mCharacterMainBoneTrans = null;
	private Transform mSceneRootTrans = null;
	private TallenorSceneObjectShadow mCharacterShadow = null;
	private TallenorRoleIdleAnimationPlayer mCharacterAnimationPlayer = null;
	private TallenorDressController dressController;
	/// <summary>
	/// Guards the invitation counter so that SwitchToTtaiFlowMode decrements it at most once per
	/// InitContent, which resets it to false.
	/// </summary>
	private bool mTtaiFlowIsPlayed = false;
	
	/// <summary>
	/// Parallel to roleObjectPrefabs: InitTtaiRoles pairs entry i of each array, so the prefab
	/// array must be at least as long. A repeated type makes Dictionary.Add throw.
	/// </summary>
	public GameTtaiContentType[] roleTypes;
	public GameObject[] roleObjectPrefabs;
	/// <summary>
	/// Maps each role type to its instantiated role object. Role-animation interactions look up
	/// their Animation here by targetRoleType, and CleanContent destroys every value.
	/// </summary>
	private Dictionary<GameTtaiContentType, GameObject> mRoleObjects = null;
	
	private TallenorSceneRoleAnimationFlowController mAnimFlowController = null;
	
	/// <summary>
	/// Each list element is one candidate clip sequence for the current flow type. AnimFlowStart
	/// plays one element picked at random.
	/// </summary>
	private List<TallenorSceneRoleAnimFlowClipInfo[]> mCurrAnimFlowInfos = null;
	private GameTtaiFlowClipType mCurrFlowClipType = GameTtaiFlowClipType.None;
	/// <summary>
	/// Holds exactly one entry, wrapping the main character. It is the role set handed to the flow
	/// controller.
	/// </summary>
	private TallenorAnimationFlowRole[] mAnimFlowRoles = null;
	/// <summary>
	/// The extra doll actors (four, or two on low-end devices) that StoogeMove walks along named
	/// iTween paths. CharacterRandomDress and StoogeStart index it by position.
	/// </summary>
	private TallenorAnimationFlowRole[] mAnimRoles = null;
	
	private TallenorSceneObjectFollow mCameraFollow = null;
	private NavMeshAgent mCharacterRootAgent = null;
	/// <summary>
	/// True from the first MoveCharacterRootToPosition of a walk until PlayUpdate detects arrival.
	/// </summary>
	private bool mCharacterIsWalking = false;
	/// <summary>
	/// Set when a pending interaction's trigger spot is reached mid-walk. The agent is then
	/// stopped, and arrival is detected by zero velocity instead of remaining distance.
	/// </summary>
	private bool mCharacterIsStopping = false;
	
	/// <summary>
	/// Captured by RecordInitSceneInfos and written back by ResumeInitSceneInfos, together with the
	/// character root values below.
	/// </summary>
	private Vector3 mMainCameraOriginPos;
	private Quaternion mMainCameraOriginRotation;
	private Vector3 mCharacterRootOriginPos;
	private Vector3 mCharacterRootOriginScale;
	
	//screenshot capture
	private GameScreenshotCapture mGameScreenshotCapture = null;
	/// <summary>
	/// True from the moment a capture object is created until OnScreenshotProcessFinished runs.
	/// While set, flashes stop, sprite buttons and scene touches are ignored, and the back event is
	/// forwarded to the capture object.
	/// </summary>
	private bool mIsScreenshotCapturing = false;
	
	private GameObject mEnvironmentRootObj = null;
	
	/// <summary>
	/// True between ProcessSceneInteraction and the matching OnSceneInteractionFinished. While set,
	/// the scene refuses to exit and taps are queued instead of acted on.
	/// </summary>
	private bool mInteractionIsProcessing = false;
	private GameSceneContentInteraction[] mSceneInteractions = null;
	private GameSceneContentInteraction mCurrInteraction = null;
	
	public string ttaiLevelName = "Ttai";
	public string screenshotCaptureObjectPrefabName = "common_screenshot_capture";
	
	/// <summary>
	/// A tap queued while an interaction was running. OnSceneInteractionFinished replays
	/// mExpectedMovePoint with mExpectedInteraction when this is true.
	/// </summary>
	private bool mHasWaitingContent = false;
	private Vector3 mExpectedMovePoint;
	/// <summary>
	/// Also serves as the interaction the character is currently walking toward; PlayUpdate
	/// triggers it once its location is reached.
	/// </summary>
	private GameSceneContentInteraction mExpectedInteraction = null;
	
	//button for UI
	private GameUISwitchSpriteIDButton mMusicButton;
	private GameUISwitchSpriteIDButton mSystemMenuButton;
	private TallenorUITransitionPlayer mSystemMenuContainer;
	
	/// <summary>
	/// Loaded only on non-low-end devices. PlayUpdate checks IsLowEndDevice before instantiating
	/// it, so it stays null otherwise.
	/// </summary>
	private GameObject mFlasherPrefab;
	public GameObject mDollPrefab;
	
	//light and effect resources
	public string[] mLightResourceName;
	/// <summary>
	/// Index 0 and 1 are the two effects used by the Photo_Effect button and StoogeStart. Index 2
	/// is the tap marker spawned by MoveCharacterRootToPosition.
	/// </summary>
	public string[] mEffectResourceName;
	
	bool isProjectLookat = false;
	
	private GameObject mMainCharacterFootTrans;
	/// <summary>
	/// Time at which the next flash is scheduled. Once it passes, the schedule is renewed and
	/// mFlashIsPending is set, and a later frame spawns the flash.
	/// </summary>
	private float mNextFlashTime = 0f;
	/// <summary>
	/// End of the current flash window in flow mode, written only by FlasherDelay.
	/// </summary>
	private float mFlashWindowEndTime = 0f;
	bool mFlashIsPending = false;

	private GameObject mScreenShotButton;
	
	private GameObject mParticleEffectButton;
	
	/// <summary>
	/// Scene object found by name in InitContent. Its pose is the camera's starting pose, and its
	/// position is where flow-mode flashes appear. StoogeStart moves it and later parents it to the
	/// character's main bone.
	/// </summary>
	private Transform mPhotoFlasher;
	/// <summary>
	/// Cooldown end for the Photo_Effect button: each accepted press pushes it 8 seconds ahead.
	/// </summary>
	private float mEffectDisableTime = 0f;
	
	/// <summary>
	/// After the base setter runs, caches the character root, character and scene root transforms
	/// from mGameMainController. It also makes sure the character carries an idle animation player,
	/// adding one when absent; InitContent and RecordInitSceneInfos depend on these fields being
	/// set.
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
                mSceneRootTrans = mGameMainController.SceneRootTrans;
                mCharacterAnimationPlayer = mCharacterTrans.GetComponent<TallenorRoleIdleAnimationPlayer>();
                if (mCharacterAnimationPlayer == null)
                {
                    mCharacterAnimationPlayer = mCharacterTrans.gameObject.AddComponent<TallenorRoleIdleAnimationPlayer>();
                }
            }
        }
    }

    /// <summary>
    /// Loads the level named by ttaiLevelName once the base has initialised; the scene objects
    /// found by name and tag in InitContent come from that level.
    /// </summary>
    protected override void Init()
    {
        base.Init();

		mData = GameData.SharedData;

		Application.LoadLevel(ttaiLevelName);
    }

    /// <summary>
    /// Switches to the level named Empty before the base cleanup runs.
    /// </summary>
    protected override void Clean()
    {
        Application.LoadLevel("Empty");

        base.Clean();
    }
	
	protected override void InitSceneElementTypes()
    {
        base.InitSceneElementTypes();
        
        // Bitwise OR keeps whatever element types the base registered and adds UI and Content.
        mOwnedSceneElementTypes |=	TallenorSceneManagerBase.SceneElementType.UI | TallenorSceneManagerBase.SceneElementType.Content;
    }
	
	/// <summary>
	/// Needs mCharacterRootTrans from the MainController setter. Only local position and rotation
	/// of the camera, and local position and scale of the character root, are stored.
	/// </summary>
	protected override void RecordInitSceneInfos()
    {
		base.RecordInitSceneInfos();
		
		mMainCameraOriginPos = mMainCamera.transform.localPosition;
		mMainCameraOriginRotation = mMainCamera.transform.localRotation;
		mCharacterRootOriginPos = mCharacterRootTrans.localPosition;
		mCharacterRootOriginScale = mCharacterRootTrans.localScale;
    }
	
	/// <summary>
	/// Restores the recorded values before the base restore. Each part is skipped if its transform
	/// is null, and the camera's scale is forced back to one.
	/// </summary>
	protected override void ResumeInitSceneInfos()
    {
		if(mMainCamera != null)
		{
			mMainCamera.transform.localPosition = mMainCameraOriginPos;
			mMainCamera.transform.localRotation = mMainCameraOriginRotation;
			mMainCamera.transform.localScale = Vector3.one;
		}
		
		if(mCharacterRootTrans != null)
		{
			mCharacterRootTrans.localPosition = mCharacterRootOriginPos;
			mCharacterRootTrans.localScale = mCharacterRootOriginScale;
		}
		
        base.ResumeInitSceneInfos();
    }

	/// <summary>
	/// An interaction in progress blocks exit; otherwise the base decides.
	/// </summary>
	protected override bool IsSceneReadyForExit
    {
        get
        {
            if(mInteractionIsProcessing)
            {
                return false;
            }
			
			return base.IsSceneReadyForExit;
        }
    }
	
	/// <summary>
	/// Snapshot, taken in InitContent, of whether the scene was entered before. It decides the back
	/// target in ProcessBackEvent and whether CleanContent restarts default music or stops music.
	/// </summary>
	private bool mHadEnteredTtaiBefore = false;
    protected override void InitContent()
    {
        base.InitContent();
		
		mHadEnteredTtaiBefore = mGameMainController.HaveEnteredTtaiScene;
		mGameMainController.PlayBgMusic(mData.BgMusicContentInfo(GameBgMusicType.TtaiFreeWalk), true);
     
 		mCharacterRootTrans.gameObject.SetActive(true);
		// Starts one unit below the root, at local (0, -1, 0); AnimFlowStart later zeroes its
		// local position.
		mCharacterTrans.localPosition = Vector3.up * -1.0f;
		mCharacterTrans.localRotation = Quaternion.identity;
		mCharacterTrans.localScale = Vector3.one;
		
		// The root is expected to carry a WindowAutoYaw. It stays disabled for the whole scene and
		// CleanContent enables it again.
		WindowAutoYaw characterRootAutoYaw = mCharacterRootTrans.GetComponent<WindowAutoYaw>();
		characterRootAutoYaw.enabled = false;
		
		mCharacterAnimationPlayer.enabled = false;
		// GetComponentInChildren skips inactive objects by default, so the character is activated
		// just long enough to find its shadow, which is then hidden. CleanContent shows the shadow
		// again.
		mCharacterTrans.gameObject.SetActive(true);
		mCharacterShadow = mCharacterTrans.GetComponentInChildren<TallenorSceneObjectShadow>();
		if(mCharacterShadow != null)
		{
			mCharacterShadow.gameObject.SetActive(false);
		}
        mCharacterTrans.gameObject.SetActive(false);
		
		dressController = TallenorDressController.SharedController;
		
		// The loaded level must contain an object named PhotoFlasher.
		mPhotoFlasher = GameObject.Find("PhotoFlasher").transform;
		
		// Extra lights are skipped on low-end devices. Devices that are neither low-end nor
		// high-end get them but lose the two named lamps, and only non-low-end devices load the
		// flash prefab.
		if(!mGameMainController.IsLowEndDevice)
		{
			string resourceName = mLightResourceName[0];
			Instantiate(Resources.Load(resourceName, typeof(GameObject)), new Vector3(0.25f, 0.00f, -1.32f), Quaternion.identity);
			
			if(!mGameMainController.IsHighEndDevice)
			{
				Destroy(GameObject.Find("Ttai_deng_main_4"));
				Destroy(GameObject.Find("Ttai_deng_main_5"));
			}
			
			resourceName = mLightResourceName[1];
			Instantiate(Resources.Load(resourceName, typeof(GameObject)), Vector3.zero, Quaternion.identity);
			
			
			resourceName = mLightResourceName[2];
			mFlasherPrefab = Resources.Load(resourceName, typeof(GameObject)) as GameObject;
		
		}
		
		InitTtaiRoles();

		//animation
		mAnimFlowController = GetComponent<TallenorSceneRoleAnimationFlowController>();
		if(mAnimFlowController == null)
		{
			mAnimFlowController = gameObject.AddComponent<TallenorSceneRoleAnimationFlowController>();
		}
		
		// The main bone of the sole flow role is cached. Flashes and effects in free walk and the
		// photo flasher follow it.
		mAnimFlowRoles = new TallenorAnimationFlowRole[1];
		mAnimFlowRoles[0] = new TallenorAnimationFlowRole(mCharacterTrans.gameObject, mData.CharacterRootBoneName);
		mCharacterMainBoneTrans = mAnimFlowRoles[0].RoleBone;
		
		// Four actors normally, two on low-end devices. CharacterRandomDress and StoogeStart each
		// index exactly this many entries, 0 to 3 or 0 to 1.
		int actorNumber = 4;
		if(mGameMainController.IsLowEndDevice)
		{
			actorNumber = 2;
		}
		
		mAnimRoles = new TallenorAnimationFlowRole[actorNumber];
		for(int i=0; i<actorNumber; i++)
		{
			// Every doll spawns at the same point. Each gets the idle animation player that
			// StoogeMove looks up, and the bone name passed to the role wrapper is stooge.
			GameObject go = Instantiate(mDollPrefab, new Vector3(1.30f, 0.05f, -4.35f), Quaternion.identity) as GameObject;
			go.name = "stooge " + i;
			go.AddComponent<TallenorRoleIdleAnimationPlayer>();
			mAnimRoles[i] = new TallenorAnimationFlowRole(go, "stooge");
		}
		// The camera starts at the photo flasher's local pose.
		mMainCamera.transform.localPosition = mPhotoFlasher.localPosition;
		mMainCamera.transform.localRotation = mPhotoFlasher.localRotation;
		
		mCurrFlowClipType = GameTtaiFlowClipType.None;
 
		//free walk
		mCharacterRootAgent = mContentRootTrans.GetComponent<NavMeshAgent>();
		if(mCharacterRootAgent == null)
		{
			mCharacterRootAgent = mCharacterRootTrans.gameObject.AddComponent<NavMeshAgent>();
		}
		mCharacterRootAgent.radius = 0.2f;
		mCharacterRootAgent.speed = 0.66f;
		mCharacterRootAgent.angularSpeed = 360.0f;
		mCharacterRootAgent.enabled = false;
		
		//camera follow (position, view vector)
		mCameraFollow = mMainCamera.GetComponent<TallenorSceneObjectFollow>();
		if(mCameraFollow == null)
		{
			mCameraFollow = mMainCamera.gameObject.AddComponent<TallenorSceneObjectFollow>();	
		}
		// The camera tracks a point 0.4 units above the character root, kept 0.75 to 5.5 units
		// away and at 0 to 60 degrees elevation. Only layer 12 counts as an obstruction, and
		// following is off until free walk.
		mCameraFollow.SetFollowTarget(mCharacterRootTrans, new Vector3(0.0f, 0.4f, 0.0f));
		//follow distance
		mCameraFollow.followDistanceMin = 0.75f;
		mCameraFollow.followDistanceMax = 5.5f;
		//view angle
		mCameraFollow.rotationElevationAngleMin = 0.0f;
		mCameraFollow.rotationElevationAngleMax = 60.0f;
		mCameraFollow.obstructionLayerMask = 1 << 12; //interact
		
		mCameraFollow.enabled = false;
		
		mTtaiFlowIsPlayed = false;
		
		//interaction on environment
		mEnvironmentRootObj = GameObject.FindWithTag("Environment");
		
		mSceneInteractions = mEnvironmentRootObj.GetComponentsInChildren<GameSceneContentInteraction>();		
		foreach(GameSceneContentInteraction sceneInteraction in mSceneInteractions)
		{
			// Each interaction reports back through OnSceneInteractionFinished and is pointed at
			// the character root as its actor; CleanContent unsubscribes again.
			sceneInteraction.onInteractionFinished += OnSceneInteractionFinished;
			sceneInteraction.targetTrans = mCharacterRootTrans;
			
			if(sceneInteraction is GameSceneContentInteractionPlayRoleAnimation)
			{
				GameSceneContentInteractionPlayRoleAnimation roleAnimInteraction = (GameSceneContentInteractionPlayRoleAnimation)sceneInteraction;
				// The target role type must be a key in mRoleObjects, or the lookup throws.
				roleAnimInteraction.roleAnim = mRoleObjects[roleAnimInteraction.targetRoleType].animation;
				roleAnimInteraction.mainCharacterAnim = mCharacterTrans.animation;
			}
		}

		// Starts the chain dress, flow mode, actors, animation flow and free walk; nothing is
		// playing until it reaches SwitchToTtaiFlowMode.
		StartCoroutine(CharacterRandomDress());
    }
	
	/// <summary>
	/// Creates one role per roleTypes entry as a child of the character root. InstanceSceneRole
	/// leaves each one inactive with its animations stopped.
	/// </summary>
	protected void InitTtaiRoles()
	{
		mRoleObjects = new Dictionary<GameTtaiContentType, GameObject>();
		for(int i = 0; i < roleTypes.Length; i++)
		{
			mRoleObjects.Add(roleTypes[i], InstanceSceneRole(mCharacterRootTrans.gameObject, roleObjectPrefabs[i], null));
		}
	}

    /// <summary>
    /// Status goes to None first, so OnAnimFlowEnd and OnSceneInteractionFinished stop acting on
    /// anything still running. The rest undoes InitContent in turn: event handlers, agent, camera
    /// follow, music, flow controller, roles, dolls and finally the character's own state.
    /// </summary>
    protected override void CleanContent()
    {
		mPlayStatus = PlayStatus.None;
		
		//interaction
		if(mSceneInteractions != null)
		{
			foreach(GameSceneContentInteraction sceneInteraction in mSceneInteractions)
			{
				if(sceneInteraction != null)
				{
					sceneInteraction.onInteractionFinished -= OnSceneInteractionFinished;
				}
			}
		}
		mEnvironmentRootObj = null;
		
		if(mCharacterRootAgent != null)
		{
			Destroy(mCharacterRootAgent);
			mCharacterRootAgent = null;
		}
		
		if(mCameraFollow != null)
		{
			Destroy(mCameraFollow);
			mCameraFollow = null;
		}
		
		// A returning visitor gets the default background music back; on a first visit music is
		// stopped.
		if(mGameMainController != null)
	    {
			if(mHadEnteredTtaiBefore)
			{
				mGameMainController.PlayBgMusic(mData.BgMusicContentInfo(GameBgMusicType.Default), true);
			}
			else
			{
				mGameMainController.StopBgMusic();
			}
		}
		
        mCurrFlowClipType = GameTtaiFlowClipType.None;
		
		if(mAnimFlowController != null)
		{
			mAnimFlowController.AnimFlowStop();
			mAnimFlowController = null;
		}
		
		mAnimFlowRoles = null;
		
		
		//roles
		if(mRoleObjects != null)
		{
			foreach(GameObject sceneObj in mRoleObjects.Values)
			{
				if(sceneObj != null)
				{
					Destroy(sceneObj);
				}
			}
			mRoleObjects = null;
		}
		
		//destroy  stooge
		if(mAnimRoles != null)
		{
			// Each doll's dress data is cleared through the shared dress controller, when it
			// exists, before the doll is destroyed.
			foreach(TallenorAnimationFlowRole stooge in mAnimRoles)
			{
				if(TallenorDressController.SharedController != null)
				{
					TallenorDressController.SharedController.CleanDressCharacter(stooge.RoleObject.transform);
				}
					
				Destroy(stooge.RoleObject);
			}
			mAnimRoles = null;
		}

		//character
		if(mCharacterAnimationPlayer != null)
		{
			mCharacterAnimationPlayer.enabled = true;
		}
		
		if(mCharacterRootTrans != null)
		{
			WindowAutoYaw characterRootAutoYaw = mCharacterRootTrans.GetComponent<WindowAutoYaw>();	
			characterRootAutoYaw.enabled = true;
		}
		
		if(mCharacterRootTrans != null)
		{
			mCharacterRootTrans.gameObject.SetActive(false);
		}
		
		if(mCharacterTrans != null)
		{
			mCharacterTrans.gameObject.SetActive(false);
			mCharacterTrans.localPosition = Vector3.zero;
			mCharacterTrans.localRotation = Quaternion.identity;
			mCharacterTrans.localScale = Vector3.one;
		}
		
		if(mCharacterShadow != null)
		{
			mCharacterShadow.gameObject.SetActive(true);
		}
        base.CleanContent();
    }
   
    /// <summary>
    /// Subscribes every sprite and switch button. Common_Next is hidden after a previous visit and
    /// Common_Back on a first visit, so only one of the two shows; Dress_Store is always hidden.
    /// </summary>
    protected override void InitUI()
    {
        base.InitUI();
		
		GameUISpriteIDButton [] sButtons = mUiRootTrans.GetComponentsInChildren<GameUISpriteIDButton>();
		foreach(GameUISpriteIDButton sButton in sButtons)
		{
			if(sButton.buttonId == GameButtonId.Common_Next && mGameMainController.HaveEnteredTtaiScene)
			{
				sButton.gameObject.SetActive(false);
			}
			
			if(sButton.buttonId == GameButtonId.Common_Back && !mGameMainController.HaveEnteredTtaiScene)
			{
				sButton.gameObject.SetActive(false);
			}
			
			if(sButton.buttonId == GameButtonId.Dress_Store)
			{
				sButton.gameObject.SetActive(false);
			}
			
			sButton.onWidgetClicked += OnSpriteButtonClicked;
			sButton.onWidgetPressed += OnSpriteButtonPressed;
		}
		
		// Each switch button's click sound follows the current music setting.
		bool isMusicOn = mMainController.MusicIsOn;
		
		GameUISwitchSpriteIDButton [] ssButtons = mUiRootTrans.GetComponentsInChildren<GameUISwitchSpriteIDButton>();
		foreach(GameUISwitchSpriteIDButton ssButton in ssButtons)
		{
			if(ssButton.buttonId == GameButtonId.Common_Music)
			{
				mMusicButton = ssButton;
			}
			
			if(ssButton.buttonId == GameButtonId.Dress_SystemMenu)
			{
				mSystemMenuButton = ssButton;
			}
			
			ssButton.onWidgetClicked += OnSwitchSpriteButtonClicked;
			ssButton.onWidgetPressed += OnSwitchSpriteButtonPressed;
			
			UIPlaySound uiPlaySound = ssButton.GetComponent<UIPlaySound>();
			
			if(uiPlaySound != null)
			{
				uiPlaySound.enabled = isMusicOn;
			}
		}
		
		// Needs a Dress_SystemMenu switch button; the menu container is searched under that
		// button's parent.
		mSystemMenuContainer = mSystemMenuButton.transform.parent.GetComponentInChildren<TallenorUITransitionPlayer>();
		
		mGameScreenshotCapture = null;
    	mIsScreenshotCapturing = false;
		
		// Both buttons are found by name. The effect button stays hidden until
		// SwitchToFreeWalkMode shows it.
		mScreenShotButton = GameObject.Find("Sprite_screencaptureshot");
		
		mParticleEffectButton = GameObject.Find("Sprite_effect");
		mParticleEffectButton.SetActive(false);
    }
	
	public override void SwitchSceneSound (bool pEnabled)
    {
        base.SwitchSceneSound (pEnabled);
        
        // Keeps the music switch button in step with the new sound state.
        mMusicButton.IsOn = pEnabled;
		mMusicButton.GetComponent<UIPlaySound>().enabled = !pEnabled;
    }
    
	/// <summary>
	/// Runs each frame. In flow mode it fires quick flashes at the photo flasher. In free walk it
	/// fires slower flashes with a sound at the character's bone and tracks the walk: reaching an
	/// interaction's spot, arrival, and the pose struck on arrival.
	/// </summary>
	protected override void PlayUpdate()
    {
        base.PlayUpdate();
        switch(mPlayStatus)
        {
        case PlayStatus.TtaiFlow:
				if(!mIsScreenshotCapturing)
				{
					// While mFlashWindowEndTime lies in the past, no flashes fire and FlasherDelay
					// is started. Once FlasherDelay sets mFlashWindowEndTime 15.5 s ahead (0.9 s
					// later), flashes run for that window.
					if(mFlashWindowEndTime < Time.time)
					{
						StartCoroutine(FlasherDelay());
					}
					else if(mNextFlashTime < Time.time)
					{
						mNextFlashTime = Time.time + UnityEngine.Random.Range (0.6f, 1.1f);
						mFlashIsPending = true;
					}
					else
					{ 
						if(!mGameMainController.IsLowEndDevice && mFlashIsPending)
						{
							GameObject flash = Instantiate(mFlasherPrefab, mPhotoFlasher.position, Quaternion.identity) as GameObject;
							flash.transform.parent = mSceneRootTrans;
				
							// The flash object lives 0.28 s, so each flash is a short burst. It is
							// parented to the scene root.
							Destroy(flash, 0.28f);
							mFlashIsPending = false;
						}
					}
				}
                break;
            case PlayStatus.FreeWalk:
				if(!mIsScreenshotCapturing)
				{
					// The gap between free-walk flashes is 2.8 to 6.1 seconds, much longer than
					// the 0.6 to 1.1 seconds in flow mode.
					if(mNextFlashTime < Time.time)
					{
						mNextFlashTime = Time.time + UnityEngine.Random.Range (2.8f, 6.1f);
						mFlashIsPending = true;
					}
					else
					{
						if(!mGameMainController.IsLowEndDevice && mFlashIsPending)
						{
							GameObject flash = Instantiate(mFlasherPrefab, mCharacterMainBoneTrans.position, Quaternion.identity) as GameObject;
							flash.transform.parent = mSceneRootTrans;

							PlayAnimFlowAudio(mData.TtaiFreeWalkAudioResourceName, false, true);
				
							Destroy (flash, 0.28f);
							mFlashIsPending = false;
						}
					}
				}
				
                //walking is stoping 
                if(!mInteractionIsProcessing 
					&& !mCharacterIsStopping
                    && mExpectedInteraction != null 
                    && mExpectedInteraction.IsTriggerLocationReached)
                {
                    if(!mCharacterIsWalking)
                    {
                        ProcessSceneInteraction(mExpectedInteraction);
                        mExpectedInteraction = null;
                    }
                    else
                    {
                        mCharacterIsStopping = true;
                        mCharacterRootAgent.Stop();
                    }
                }
                // Arrival means the path is computed and either no distance remains or a requested
                // stop has brought velocity to zero. The show-pose list must not be empty, because
                // Random.Range over a count of zero gives index 0 and the lookup would throw.
                if(mCharacterIsWalking
                    && !mCharacterRootAgent.pathPending)
                {
                    //is arriver
                    if((mCharacterRootAgent.remainingDistance <= 0.0f) ||
                        (mCharacterIsStopping && mCharacterRootAgent.velocity == Vector3.zero))
                    {
                        mCharacterIsWalking = false;
                        mCharacterIsStopping = false;
                        
						Debug.LogWarning (" main update probability");
                        
                        
						mData.CharacterFreeWalkAnimPlayerData.SwitchProbability = 1.0f;

						List<TallenorRoleIdleAnimData> allActionAnimDatas = mData.CharacterTShowPoseAnimPlayerData.SpecialAnimDatas;
                        List<TallenorRoleIdleAnimData> randomActionAnimDatas = new List<TallenorRoleIdleAnimData>(1);
                        // One random pose is wrapped in a one-shot player data and applied. Then
                        // the shared show-pose data is reset and applied with different flags.
                        randomActionAnimDatas.Add(allActionAnimDatas[UnityEngine.Random.Range(0, allActionAnimDatas.Count)]);
                        TallenorRoleIdleAnimPlayerData poseAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferentlyOnce
																		   , 1.0f, null, randomActionAnimDatas, null, null);
						
                        mCharacterAnimationPlayer.UpdateAnimationDatas(poseAnimPlayerData, false, true);
						
                        //stoop to play pose
						mData.CharacterTShowPoseAnimPlayerData.Reset();
						mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterTShowPoseAnimPlayerData, false, false);
						
                        //interact with
                        if(mExpectedInteraction != null)
                        {
                            ProcessSceneInteraction(mExpectedInteraction);
                            mExpectedInteraction = null;
                        }                        
                    }
                }
                
                break;
        }
    }

    /// <summary>
    /// Gives the shared dress controller back to the main character after the dolls used it, and
    /// interrupts any running interaction before the base ends play.
    /// </summary>
    protected override void PlayEnd()
    {
		dressController.SetDressCharacter(mCharacterTrans, mData.CharacterRootBoneName);

        mPlayStatus = PlayStatus.None;

        if(mInteractionIsProcessing)
        {
            mCurrInteraction.InterruptInteraction();
        }

        base.PlayEnd();
    }

    /// <summary>
    /// Returns true when the back event is consumed. It only acts during ScenePlay in flow or
    /// free-walk mode. During a capture the event goes to the capture object; otherwise the scene
    /// moves to Yingpeng on a first visit or Photo_ImageCamera on a return visit, and play ends.
    /// </summary>
    public override bool ProcessBackEvent()
    {
		if(base.ProcessBackEvent())
		{
			return true;
		}
		
        if(mSceneStatus != SceneStatus.ScenePlay)
        {
            return false;
        }
		
        if(mPlayStatus != PlayStatus.TtaiFlow 
			&& mPlayStatus != PlayStatus.FreeWalk)
        {
            return false;
        }
        
        if(mIsScreenshotCapturing)
        {
            if(mGameScreenshotCapture != null)
            {
                mGameScreenshotCapture.ProcessBackEvent();
            }
        }
        else
        {
			if(!mHadEnteredTtaiBefore)
			{
				GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Yingpeng);
			}
			else
			{
				GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Photo_ImageCamera);
			}

            PlayEnd();
        }
		
        return true;
    }
	
	/// <summary>
	/// Ignored outside flow and free-walk modes and during a capture. Several branches first close
	/// the system menu. In this code a switch value of false means the menu is showing, so the menu
	/// is hidden and the value flipped back to true.
	/// </summary>
	private void OnSpriteButtonClicked(TallenorUIWidget<TallenorUISpriteButtonData> pButton)
	{
        if(mPlayStatus != PlayStatus.TtaiFlow 
			&& mPlayStatus != PlayStatus.FreeWalk)
        {
            return;
        }
		
		if(mIsScreenshotCapturing)
		{
			return;
		}
		
		GameUISpriteIDButton btn = (GameUISpriteIDButton)pButton;
		
		switch(btn.buttonId)
		{
		case GameButtonId.Common_Back:
			if(!mSystemMenuButton.IsOn)
			{
				mSystemMenuContainer.Disappear();
				mSystemMenuButton.IsOn = !mSystemMenuButton.IsOn;
			}
			GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Photo_ImageCamera);
			
			if(mPlayStatus == PlayStatus.TtaiFlow)
			{
				StopAnimFlowAudio();
			}
			
			PlayEnd();	
			break;
		case GameButtonId.Common_Shoot:
			if(!mSystemMenuButton.IsOn)
			{
				mSystemMenuContainer.Disappear();
				mSystemMenuButton.IsOn = !mSystemMenuButton.IsOn;
			}
			
			// The capture object is loaded from Resources. Flow animation and flow audio are
			// paused until OnScreenshotProcessFinished resumes the animation.
			if(mGameScreenshotCapture != null)
        	{
				return;
			}
			
			PauseAnimFlowAudio(true);
			mScreenShotButton.SetActive(false);
			
			GameObject screenshotCaptureGameObject = Instantiate(Resources.Load(screenshotCaptureObjectPrefabName)) as GameObject;
			if(screenshotCaptureGameObject != null)
			{
				mGameScreenshotCapture = screenshotCaptureGameObject.GetComponent<GameScreenshotCapture>();
                mGameScreenshotCapture.onScreenshotProcessFinished += OnScreenshotProcessFinished;
				
                //stop animation
                if(mPlayStatus == PlayStatus.TtaiFlow)
                {
                    mAnimFlowController.AnimFlowPause(true);
                }
                
                mIsScreenshotCapturing = true;
			}
			break;
		case GameButtonId.Common_Next:
			if(!mSystemMenuButton.IsOn)
			{
				mSystemMenuContainer.Disappear();
				mSystemMenuButton.IsOn = !mSystemMenuButton.IsOn;
			}
			GameMainController.SharedController.WillSwitchNextScene(GameSceneId.Yingpeng);
			
			if(mPlayStatus == PlayStatus.TtaiFlow)
			{
				StopAnimFlowAudio();
			}
			
			PlayEnd();	
			break;
		case GameButtonId.Dress_Store:
			StartCoroutine(UpdateProductInfosAndEnterStore(null));
			break;
		case GameButtonId.Common_Home:
			mGameMainController.WillSwitchNextScene(GameSceneId.Main);
			PlayEnd();
			break;
		case GameButtonId.Photo_Effect:
			if(!mSystemMenuButton.IsOn)
			{
				mSystemMenuContainer.Disappear();
				mSystemMenuButton.IsOn = !mSystemMenuButton.IsOn;
			}
			
			// For example, a press at t = 20 is accepted and sets the cooldown to 28, so presses
			// until then do nothing.
			if(mEffectDisableTime < Time.time)
			{
				mEffectDisableTime = Time.time + 8.0f;
				
				// The integer overload excludes the upper bound, so effectType is 0 or 1. Type 0
				// spawns at 0.3 below the bone and lives 16 seconds; type 1 spawns 1 above the
				// bone and lives 14 seconds.
				int effectType = UnityEngine.Random.Range(0, 2);
				string resourceName = mEffectResourceName[effectType];
			
				if(effectType == 0)
				{
					GameObject balloons = Instantiate(Resources.Load (resourceName, typeof(GameObject)), mCharacterMainBoneTrans.position - Vector3.up * 0.3f, Quaternion.identity) as GameObject;
				
					Destroy (balloons, 16.0f);
				}
				else
				{				
					GameObject dust = Instantiate(Resources.Load (resourceName, typeof(GameObject))) as GameObject;
					dust.transform.position = mCharacterMainBoneTrans.position + Vector3.up * 1.0f;
				
					Destroy(dust, 14.0f);
				}
			}

			break;
		}
	}

	private void OnSpriteButtonPressed(TallenorUIWidget<TallenorUISpriteButtonData> pButton, bool pIsDown)
	{
        if(mPlayStatus != PlayStatus.TtaiFlow 
			&& mPlayStatus != PlayStatus.FreeWalk)
        {
            return;
        }
		
		if(mIsScreenshotCapturing)
		{
			return;
		}
		
		pButton.Pressed = pIsDown;
	}

	
	/// <summary>
	/// Unlike the sprite buttons, these still respond during a screenshot capture. Dress_SystemMenu
	/// shows the menu when the switch is true, hides it otherwise, then flips the switch.
	/// </summary>
	private void OnSwitchSpriteButtonClicked(TallenorUIWidget<TallenorUISwitchSpriteButtonData> pButton)
	{
        if(mPlayStatus != PlayStatus.TtaiFlow 
			&& mPlayStatus != PlayStatus.FreeWalk)
        {
            return;
        }
		
		GameUISwitchSpriteIDButton btn = (GameUISwitchSpriteIDButton)pButton;
		
		switch(btn.buttonId)
		{
		case GameButtonId.Dress_SystemMenu:
			if(mSystemMenuButton.IsOn)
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
			// The music flag is toggled on the main controller and mirrored onto the button.
			mGameMainController.MusicIsOn = !mGameMainController.MusicIsOn;
			mMusicButton.IsOn = mGameMainController.MusicIsOn;
			break;
		}
	}

	private void OnSwitchSpriteButtonPressed(TallenorUIWidget<TallenorUISwitchSpriteButtonData> pButton, bool pIsDown)
	{
        if(mPlayStatus != PlayStatus.TtaiFlow 
			&& mPlayStatus != PlayStatus.FreeWalk)
        {
            return;
        }
		
		pButton.Pressed = pIsDown;
	}
	
	/// <summary>
	/// When a parental gate is enabled, ads are paused while it shows and resumed after. The ad is
	/// touched only when the gate was passed or is disabled.
	/// </summary>
	private IEnumerator ShowAd()
	{
		GamePluginManager pluginManager = GamePluginManager.ShareManager;
		
		bool isVerified = !pluginManager.IsParentalGateEnabled;
		
		if(!isVerified)
		{
			TallenorAdController.AdPaused = true;
			yield return StartCoroutine(pluginManager.ShowParentalGate(pIsVerified => { isVerified = pIsVerified; }));
			TallenorAdController.AdPaused = false;
		}
		
		if(isVerified)
		{
			TallenorAdController.TouchAd();
		}
	}
	
    //---------------------------action--------------------------
	protected override void InitSceneGestureTypes()
	{
		base.InitSceneGestureTypes();
		
		// Adds tap, drag and pinch to whatever gesture types the base allows.
		mValidGestureTypes |= TallenorGestureType.Tap | TallenorGestureType.Drag | TallenorGestureType.Pinch;
	}
	
	protected override bool AllowSceneTouch
	{
		get
		{
			if(mIsScreenshotCapturing)
			{
				return false;
			}
			
			return base.AllowSceneTouch;
		}
	}
	
	/// <summary>
	/// Base handling comes first, and any tap closes an open system menu. Only free walk goes on to
	/// raycast, against layers 12 and 13 (mask 1 &lt;&lt; 13 | 1 &lt;&lt; 12) up to the camera's
	/// far plane. A hit on a showing ad opens the ad flow and consumes the tap; every other path
	/// returns false.
	/// </summary>
	protected override bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
	{
		if(base.ProcessSceneTapAfterBase(pTapGesture))
		{
			return true;
		}
		
		if(!mSystemMenuButton.IsOn)
		{
			mSystemMenuContainer.Disappear();
			mSystemMenuButton.IsOn = !mSystemMenuButton.IsOn;
		}
		
        if(mPlayStatus != PlayStatus.FreeWalk)
        {
            return false;
        }
		
		Ray ray = mMainCamera.ScreenPointToRay(pTapGesture.Position);

		RaycastHit hit = new RaycastHit();
        
        if(Physics.Raycast(ray, out hit, mMainCamera.farClipPlane, 1 << 13 | 1 << 12))
		{
		    TallenorAdFadeDisplay adDisplay= hit.transform.GetComponent<TallenorAdFadeDisplay>();
		    if ( adDisplay != null && TallenorAdController.AdIsDisplaying) 
			{
				StartCoroutine(ShowAd());
				return true;
			} 
			
			GameSceneContentInteraction hitInteraction = hit.transform.GetComponent<GameSceneContentInteraction>();
			// A tap during an interaction does not act immediately. The tap is stored and the
			// current interaction is interrupted; OnSceneInteractionFinished then replays the
			// stored tap.
			if(mInteractionIsProcessing)
			{
				mExpectedInteraction = hitInteraction;
				mExpectedMovePoint = hit.point;
				mHasWaitingContent = true;
				
				mCurrInteraction.InterruptInteraction();
			}
            else
            {
                // Outside an interaction, only a hit on the object named Ttai_02 is acted on,
                // together with any interaction component it carries.
                mExpectedInteraction = null;
                
				if(hit.transform.name != "Ttai_02")
				{
					return false;
				}
				ProcessSceneHitContent(hit.point, hitInteraction);
            }	
		}
		return false;
	}

    /// <summary>
    /// In free walk every drag phase is consumed, but only Updated turns the camera. The delta is
    /// halved and its vertical part negated: a move of (10, 4) rotates by (5, -2).
    /// </summary>
    protected override bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
	{
		if(base.ProcessSceneDragAfterBase(pDragGesture))
		{
			return true;
		}
		
        if(mPlayStatus != PlayStatus.FreeWalk)
        {
            return false;
        }
		
		switch(pDragGesture.Phase)
        {
            case ContinuousGesturePhase.Updated:
                Vector2 rotationDegrees = pDragGesture.DeltaMove * 0.50f;
                rotationDegrees.y = -rotationDegrees.y;
                mCameraFollow.Rotate(rotationDegrees);
                break;
            default:
                break;
        }
		return true;
	}
	
	/// <summary>
	/// In free walk every pinch phase is consumed, but only Updated zooms. A pinch delta of 20
	/// gives Zoom(-0.6).
	/// </summary>
	protected override bool ProcessScenePinchAfterBase(PinchGesture pPinchGesture)
	{
		if(base.ProcessScenePinchAfterBase(pPinchGesture))
		{
			return true;
		}
		
        if(mPlayStatus != PlayStatus.FreeWalk)
        {
            return false;
        }
        switch(pPinchGesture.Phase)
        {
            case ContinuousGesturePhase.Updated:
                mCameraFollow.Zoom(-pPinchGesture.Delta * 0.03f);
                break;
            default:
                break;
        }
		return true;
	}
	
	/// <summary>
	/// Clears the capture reference before asking the main controller to clean assets. It then
	/// lifts the capture flag, resumes a paused flow animation and shows the screenshot button
	/// again.
	/// </summary>
	private void OnScreenshotProcessFinished()
	{
		mGameScreenshotCapture = null;

		mGameMainController.RequestCleanAssets();
		
		mIsScreenshotCapturing = false;
        if(mPlayStatus == PlayStatus.TtaiFlow)
        {
			mAnimFlowController.AnimFlowPause(false);
        }
		
		mScreenShotButton.SetActive(true);
	}
	
	/// <summary>
	/// The fade only runs when arriving from free walk; the first call comes from
	/// CharacterRandomDress with the status still None, so the flow starts without a fade. Camera
	/// follow and the agent are switched off and the roles unbound only in that faded case.
	/// </summary>
	private IEnumerator SwitchToTtaiFlowMode()
	{
		bool isFading = mPlayStatus == PlayStatus.FreeWalk;
		mPlayStatus = PlayStatus.SwitchMode;
		
		if(isFading)
		{
			isFading = true;
			yield return StartCoroutine(mGameMainController.MainScreenMask.FadeMask(Color.white, 1.0f));
			
			mCameraFollow.enabled = false;
			mCharacterRootAgent.enabled = false;
			
			UnbindRolesFromCharacterBone();
		}
		
		mContentRootTrans.localPosition = Vector3.zero;
		mContentRootTrans.localRotation = Quaternion.identity;
		mContentRootTrans.localScale = Vector3.one;
		
		mCharacterAnimationPlayer.enabled = false;
		
		if(isFading)
		{
			// The mask fades back to transparent slowly, over 10 s against 1 s on the way in.
			mGameMainController.ScreenFadeMask(new Color(1.0f, 1.0f, 1.0f, 0.0f), 10.0f);
		}
		
		// On a return visit one invitation is used, once per content setup. On a first visit the
		// saved flag is written as 0.
		if(mGameMainController.HaveEnteredTtaiScene)
		{
			if(!mTtaiFlowIsPlayed)
			{
				mData.InvitationAddRemainingTimes(-1);
				mTtaiFlowIsPlayed = true;
			}
		}
		else
		{
			PlayerPrefs.SetInt("haveEnteredTtai", 0);
		}
		
		// The status becomes TtaiFlow before the actors start, so PlayUpdate flashes from the
		// beginning of the show.
		mPlayStatus = PlayStatus.TtaiFlow;
		StartCoroutine(StoogeStart());
	}

	/// <summary>
	/// In this document pRoleInfo is always null, so no model is loaded. Culling is set so the
	/// animation keeps running when off-screen.
	/// </summary>
	private GameObject InstanceSceneRole(GameObject pParent, GameObject pBasicPrefab, GameTtaiRoleInfo pRoleInfo)
	{
		GameObject roleChild = TallenorGlobalDefs.AddChild(pParent, pBasicPrefab);
		if(pRoleInfo != null)
		{
			mGameMainController.LoadGameObjectModel(roleChild, pRoleInfo.ResourceName);
		}
		
		roleChild.animation.cullingType = AnimationCullingType.AlwaysAnimate;
		//stop all animtions, or it will animate visible animation bind (like eyes) when game start.
		roleChild.animation.Stop();
		roleChild.SetActive(false);
		
		return roleChild;
		
	}
	
	/// <summary>
	/// mCurrAnimFlowInfos must not be empty. Only Ttai_flow changes the music. The character's
	/// local position and rotation are zeroed before the flow takes control.
	/// </summary>
	private void AnimFlowStart(GameTtaiFlowClipType pAnimFlowClipType)
	{
        mCurrFlowClipType = pAnimFlowClipType;
        mCurrAnimFlowInfos = mData.AvailableRoleAnimFlowClipInfos(mCurrFlowClipType);

        switch(mCurrFlowClipType)
        {
            case GameTtaiFlowClipType.Ttai_flow:
                mGameMainController.PlayBgMusic(mData.BgMusicContentInfo(GameBgMusicType.TtaiFlow), true);
                break;
            case GameTtaiFlowClipType.Ttai_xuanzhuan:
				break;
        }
 
		mCharacterTrans.localPosition = Vector3.zero;
		mCharacterTrans.localRotation = Quaternion.identity;
		
		mAnimFlowController.AnimFlowPlay(mAnimFlowRoles, mMainCamera, mCurrAnimFlowInfos[UnityEngine.Random.Range(0, mCurrAnimFlowInfos.Count)], false, false, OnAnimFlowEnd, OnAnimFlowClipChanged);
    }
	
	/// <summary>
	/// Ignored unless in flow mode, so a flow that ends after PlayEnd or CleanContent changes
	/// nothing. Ttai_flow leads to the pose sequence; Ttai_xuanzhuan stops flow audio and switches
	/// to free walk.
	/// </summary>
	private void OnAnimFlowEnd()
	{
		if(mPlayStatus != PlayStatus.TtaiFlow)
        {
            return;
        }

		switch(mCurrFlowClipType)
        {
            case GameTtaiFlowClipType.Ttai_flow:
				StartCoroutine(PlayTallenorPoseAnimation());
				break;
            case GameTtaiFlowClipType.Ttai_xuanzhuan:
				StopAnimFlowAudio();
				StartCoroutine(SwitchToFreeWalkMode());
				break;
        }
    }
	
	private IEnumerator PlayTallenorPoseAnimation()
	{
		mCharacterAnimationPlayer.enabled = true;
		
		// Stands the character on the ground (y = 0) directly below where the flow left its main
		// bone.
		mCharacterTrans.position = new Vector3(mCharacterMainBoneTrans.position.x, 0.0f, mCharacterMainBoneTrans.position.z);
		mCharacterTrans.localRotation = Quaternion.identity;
		
		yield return new WaitForEndOfFrame();
		
		Debug.LogWarning("PlayTallenorPoseAnimation: " + Time.time);
		
		List<TallenorRoleIdleAnimData> allTShowPoseAnimDatas = new List<TallenorRoleIdleAnimData>(mData.CharacterTShowPoseAnimPlayerData.SpecialAnimDatas);
		List<TallenorRoleIdleAnimData> randomPoseAnimDatas = new List<TallenorRoleIdleAnimData>();
		
		// Draws up to four distinct poses by removing each pick from a copy. A list of six yields
		// four; a list of two yields two.
		for(int i = 0; i < 4 && allTShowPoseAnimDatas.Count > 0; i++)
		{
			int randomIndex = UnityEngine.Random.Range(0, allTShowPoseAnimDatas.Count);
		
			randomPoseAnimDatas.Add(allTShowPoseAnimDatas[randomIndex]);
			allTShowPoseAnimDatas.RemoveAt(randomIndex);
		}
		
		mCharacterAnimationPlayer.UpdateAnimationDatas(new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferentlyOnce
																		   , 1.0f, null, randomPoseAnimDatas, null, null),
														true, true);
		
		// Waits until the player reports it can no longer play, then parks the character at the
		// origin and starts the second flow.
		while(mCharacterAnimationPlayer.CanPlayAnimation)
		{
			yield return new WaitForEndOfFrame();
		}
		
		mCharacterAnimationPlayer.enabled = false;		
		mCharacterTrans.position = Vector3.zero;
				
		AnimFlowStart(GameTtaiFlowClipType.Ttai_xuanzhuan);
	}
	
	/// <summary>
	/// All dolls share the one dress controller, so they are dressed one at a time: retarget,
	/// prepare random items, wait until ready, apply, then mute the doll's audio sources.
	/// </summary>
	private IEnumerator CharacterRandomDress()
	{
		// Each doll takes a random flag and the flag is removed. On four dolls exactly two get
		// true and two get false. For example, after three picks one flag remains, and
		// Random.Range(0, 1) selects it.
		List<bool> unlockFlags = new List<bool>();
		unlockFlags.Add(true);
		unlockFlags.Add(false);
		unlockFlags.Add(true);
		unlockFlags.Add(false);
		
		int stoogeIndex = 0;
		int unlockFlagIndex = 0;
		
		AudioSource[] audioSources;
		
		// Only non-low-end devices (four actors) dress stooges 0 and 1 here. Low-end devices create
		// two actors, so the code that follows this block dresses indices 0 and 1 there.
		if(!mGameMainController.IsLowEndDevice)
		{
			unlockFlagIndex = UnityEngine.Random.Range(0, unlockFlags.Count);
			
			dressController.SetDressCharacter(mAnimRoles[stoogeIndex].RoleObject.transform, mData.CharacterRootBoneName);
			dressController.PrepareRandomStyleItems(unlockFlags[unlockFlagIndex]);
			
			unlockFlags.RemoveAt(unlockFlagIndex);
			
			while(!dressController.AllWillAddedStyleItemsIsReady)
			{
				yield return new WaitForEndOfFrame();
			}
			
			dressController.UpdateStyleItems(false, false, true);
			
			audioSources = mAnimRoles[stoogeIndex].RoleObject.GetComponentsInChildren<AudioSource>();
			foreach (AudioSource audioSource in audioSources)
			{
				audioSource.mute = true;
			}
			
			stoogeIndex++;
			Debug.LogWarning("----" + stoogeIndex);
			
			yield return new WaitForEndOfFrame();
			
			unlockFlagIndex = UnityEngine.Random.Range(0, unlockFlags.Count);
			
			dressController.SetDressCharacter(mAnimRoles[stoogeIndex].RoleObject.transform, mData.CharacterRootBoneName);
			dressController.PrepareRandomStyleItems(unlockFlags[unlockFlagIndex]);
			
			unlockFlags.RemoveAt(unlockFlagIndex);
			
			while(!dressController.AllWillAddedStyleItemsIsReady)
			{
				yield return new WaitForEndOfFrame();
			}
			
			dressController.UpdateStyleItems(false, false, true);
			audioSources = mAnimRoles[stoogeIndex].RoleObject.GetComponentsInChildren<AudioSource>();
			foreach(AudioSource audioSource in audioSources)
			{
				audioSource.mute = true;
			}
			
			stoogeIndex++;
			Debug.LogWarning("----" + stoogeIndex);
		}
		
		
		// The flag is kept in isUnlocked so the low-end branch below can give the next stooge the
		// opposite value.
		unlockFlagIndex = UnityEngine.Random.Range(0, unlockFlags.Count);
		bool isUnlocked = unlockFlags[unlockFlagIndex];
		
		dressController.SetDressCharacter(mAnimRoles[stoogeIndex].RoleObject.transform, mData.CharacterRootBoneName);
		dressController.PrepareRandomStyleItems(unlockFlags[unlockFlagIndex]);
		
		unlockFlags.RemoveAt(unlockFlagIndex);
		
		while(!dressController.AllWillAddedStyleItemsIsReady)
		{
			yield return new WaitForEndOfFrame();
		}
		
		dressController.UpdateStyleItems(false, false, true);

		audioSources = mAnimRoles[stoogeIndex].RoleObject.GetComponentsInChildren<AudioSource>();
		
		foreach(AudioSource audioSource in audioSources)
		{
			audioSource.mute = true;
		}

		stoogeIndex++;
		Debug.LogWarning("----" + stoogeIndex);
		
		unlockFlagIndex = UnityEngine.Random.Range(0, unlockFlags.Count);
		
		dressController.SetDressCharacter(mAnimRoles[stoogeIndex].RoleObject.transform, mData.CharacterRootBoneName);
		
		// On low-end devices the second doll gets the opposite of the first, so the two dolls also
		// split one true and one false.
		if(mGameMainController.IsLowEndDevice)
		{
			dressController.PrepareRandomStyleItems(!isUnlocked);
		}
		else
		{
			dressController.PrepareRandomStyleItems(unlockFlags[unlockFlagIndex]);
		}
		
		unlockFlags.RemoveAt(unlockFlagIndex);
		
		while(!dressController.AllWillAddedStyleItemsIsReady)
		{
			yield return new WaitForEndOfFrame();
		}
		
		dressController.UpdateStyleItems(false, false, true);
		
		audioSources = mAnimRoles[stoogeIndex].RoleObject.GetComponentsInChildren<AudioSource>();
		foreach (AudioSource audioSource in audioSources)
		{
			audioSource.mute = true;
		}
		
		stoogeIndex++;
		Debug.LogWarning("----" + stoogeIndex);
		
		yield return new WaitForEndOfFrame();

		// Flow mode starts only after every doll is dressed.
		StartCoroutine(SwitchToTtaiFlowMode());
	}
		
	/// <summary>
	/// Walks one doll along paths 0 and 1, strikes a random pose, walks paths 2 to 5, then settles
	/// into a looping show pose. Both arrays need at least six entries. Each wait uses the matching
	/// stay time: the first doll waits 1.9, 8.1, then the pose, then 1.08, 6.0, 2.40 and 0.38
	/// seconds.
	/// </summary>
	private IEnumerator StoogeMove(TallenorAnimationFlowRole[] pAnimRole, int[] pRoleRoad, float[] pRoleStayTime, int pRoleNumber = 0)
	{
		TallenorRoleIdleAnimationPlayer animPlayer = pAnimRole[pRoleNumber].RoleObject.GetComponent<TallenorRoleIdleAnimationPlayer>();
		
		// Copies the shared free-walk data, so the probability changes below leave the shared data
		// alone.
		TallenorRoleIdleAnimPlayerData moveAnimPlayerData = new TallenorRoleIdleAnimPlayerData(mData.CharacterFreeWalkAnimPlayerData);
		moveAnimPlayerData.SwitchProbability = -1.0f;
		
		List<TallenorRoleIdleAnimData> poseDatas = mData.CharacterTShowPoseAnimPlayerData.SpecialAnimDatas;
        TallenorRoleIdleAnimPlayerData poseAnimPlayerData = new TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandomDifferentlyOnce
                                                                                       , 1.0f, null, new List<TallenorRoleIdleAnimData>(1), null, null);
		
		animPlayer.UpdateAnimationDatas(moveAnimPlayerData, true, true);
		RoleMove(pAnimRole[pRoleNumber], animPlayer, true, pRoleRoad[0], pRoleStayTime[0]);
		yield return new WaitForSeconds(pRoleStayTime[0]);
		RoleMove(pAnimRole[pRoleNumber], animPlayer, true, pRoleRoad[1], pRoleStayTime[1]);
		yield return new WaitForSeconds(pRoleStayTime[1]);
		
		poseAnimPlayerData.SpecialAnimDatas.Clear();
		poseAnimPlayerData.SpecialAnimDatas.Add(poseDatas[UnityEngine.Random.Range(0, poseDatas.Count)]);
		poseAnimPlayerData.Reset();
		
		animPlayer.UpdateAnimationDatas(poseAnimPlayerData, true, true);
		while(animPlayer.CanPlayAnimation)
		{
			yield return new WaitForEndOfFrame();
		}
		
		animPlayer.UpdateAnimationDatas(moveAnimPlayerData, true, true);
		
		RoleMove(pAnimRole[pRoleNumber], animPlayer, true, pRoleRoad[2], pRoleStayTime[0]);		
		yield return new WaitForSeconds(pRoleStayTime[2]);
		
		RoleMove(pAnimRole[pRoleNumber], animPlayer, true, pRoleRoad[3], pRoleStayTime[0]);		
		yield return new WaitForSeconds(pRoleStayTime[3]);
		
		RoleMove(pAnimRole[pRoleNumber], animPlayer, true, pRoleRoad[4], pRoleStayTime[0]);
		yield return new WaitForSeconds(pRoleStayTime[4]);
		
		RoleMove(pAnimRole[pRoleNumber], animPlayer, true, pRoleRoad[5], pRoleStayTime[0]);
		yield return new WaitForSeconds(pRoleStayTime[5]);
		
		// The switch probability moves from -1 to 1 on the copy, and the loop then waits until the
		// player stops before the final pose data is applied.
		moveAnimPlayerData.SwitchProbability = 1.0f;

		Debug.LogWarning ("update probability" + animPlayer.AnimationIsPlaying);
		
		while(animPlayer.CanPlayAnimation)
		{
			yield return new WaitForEndOfFrame();
		}
		poseAnimPlayerData = new TallenorRoleIdleAnimPlayerData(
                                                TallenorRoleIdleAnimPlayerData.AnimSwitchMode.SpecialRandom, 
                                                -1.0f, 
                                                mData.CharacterTShowPoseAnimPlayerData.BasicAnimData, 
                                                null, 
                                                null, 
                                                mData.CharacterTShowPoseAnimPlayerData.SpecialToBasicAnimData);

        animPlayer.UpdateAnimationDatas(poseAnimPlayerData, false, true);
	}
	
	/// <summary>
	/// Starts the dolls 9 seconds apart and runs the main flow afterwards. A normal device starts
	/// dolls at 0, 9, 18 and 27 seconds and the flow at 45.5; a low-end device uses only the last
	/// two road sets, for dolls 0 and 1, at 0 and 9 and starts the flow at 27.5.
	/// </summary>
	private IEnumerator StoogeStart()
	{
		int currStoogeIndex = 0;
		
		mPhotoFlasher.position = new Vector3(0.0f, 0.45f, 0.01f);
		// The five timings every doll shares. Each doll's own fifth value, between 1.35 and 3.35,
		// is inserted at index 4 of its stay times.
		float[] sharedStayTimes = new float[]{1.9f, 8.1f, 1.08f, 6.0f, 0.38f};
		
		int[] roleRoads;
		float[] roleStayTimes;
		if(!mGameMainController.IsLowEndDevice)
		{
			roleRoads = new int[]{100, 101, 102, 103, 104, 105};
			roleStayTimes = new float[]{sharedStayTimes[0], sharedStayTimes[1], sharedStayTimes[2], sharedStayTimes[3], 2.40f, sharedStayTimes[4]};
			StartCoroutine(StoogeMove(mAnimRoles ,roleRoads, roleStayTimes, currStoogeIndex));
			currStoogeIndex++;
			Debug.LogWarning("----" + currStoogeIndex);
		
        	yield return new WaitForSeconds(9.0f);
			
			roleRoads = new int[]{100, 101, 102, 103, 1042, 1052};
			roleStayTimes = new float[]{sharedStayTimes[0], sharedStayTimes[1], sharedStayTimes[2], sharedStayTimes[3], 3.35f, sharedStayTimes[4]};
			StartCoroutine(StoogeMove(mAnimRoles, roleRoads, roleStayTimes, currStoogeIndex));
			currStoogeIndex++;
			Debug.LogWarning("----" + currStoogeIndex);
		
			yield return new WaitForSeconds(9.0f);
		}
         
		roleRoads = new int[]{100, 101, 102, 103, 1041, 1051};
		roleStayTimes = new float[]{sharedStayTimes[0], sharedStayTimes[1], sharedStayTimes[2], sharedStayTimes[3], 1.35f, sharedStayTimes[4]};
		StartCoroutine(StoogeMove(mAnimRoles, roleRoads, roleStayTimes, currStoogeIndex));
		currStoogeIndex++;
		Debug.LogWarning("----" + currStoogeIndex);
		
        yield return new WaitForSeconds(9.0f);
         
 
		roleRoads = new int[]{100, 101, 102, 103, 1043, 1053};
		roleStayTimes = new float[]{sharedStayTimes[0], sharedStayTimes[1], sharedStayTimes[2], sharedStayTimes[3], 2.35f, sharedStayTimes[4]};
		StartCoroutine(StoogeMove(mAnimRoles, roleRoads, roleStayTimes, currStoogeIndex));
		currStoogeIndex++;
		Debug.LogWarning("----" + currStoogeIndex);
		
		yield return new WaitForSeconds(18.5f);
		 
		AnimFlowStart(GameTtaiFlowClipType.Ttai_flow);
		
		yield return new WaitForSeconds(1.9f);
		 
		// 1.9 seconds into the flow, the photo flasher moves 0.25 above the main bone and is
		// parented to it, so flow flashes then track the character.
		mPhotoFlasher.position = mCharacterMainBoneTrans.position + Vector3.up * 0.25f;
		mPhotoFlasher.parent = mCharacterMainBoneTrans;
		
		yield return new WaitForSeconds(3.2f);
		
		// On non-low-end devices, balloons appear 3.2 seconds later and live 4.8 seconds. Petals
		// follow 5.5 seconds after that, emitting 50 per second on loop for 8.5 seconds, and are
		// destroyed 18 seconds after spawning.
		if(!mGameMainController.IsLowEndDevice)
		{
			string particleEffectResourceName;
			particleEffectResourceName = mEffectResourceName[0];
			
			GameObject balloonParticleEffectObj = Instantiate(Resources.Load (particleEffectResourceName, typeof(GameObject)), mCharacterMainBoneTrans.position - Vector3.up * 0.35f, Quaternion.identity) as GameObject;
			Destroy (balloonParticleEffectObj, 4.8f);
		
			yield return new WaitForSeconds(5.5f);
			
			particleEffectResourceName = mEffectResourceName[1];
			
			GameObject petalParticleEffectObj = Instantiate(Resources.Load (particleEffectResourceName, typeof(GameObject))) as GameObject;
			petalParticleEffectObj.transform.position = Vector3.up * 1.35f - Vector3.forward * 0.2f ;
			Destroy (petalParticleEffectObj, 18.0f);
			
			petalParticleEffectObj.particleSystem.emissionRate = 50.0f;
			petalParticleEffectObj.particleSystem.loop = true;
			yield return new WaitForSeconds(8.5f);
			
			petalParticleEffectObj.particleSystem.loop = false;
			
			yield return new WaitForEndOfFrame();
		}
		
		yield return new WaitForEndOfFrame(); 
	}	
	
	/// <summary>
	/// Activates the doll and its player, then moves it at a fixed speed of 1.5 along the path
	/// named Role_move_ plus the road number; road 1042 uses Role_move_1042. The path must exist in
	/// the scene.
	/// </summary>
	private void RoleMove(TallenorAnimationFlowRole pAnimRole, TallenorRoleIdleAnimationPlayer pAnimPlayer, bool isOrient = true, int pRoadNum=0, float pMoveTime=0)
	{
		if(!pAnimRole.RoleObject.activeSelf)
		{
			pAnimRole.RoleObject.SetActive(true);
		}
		pAnimPlayer.enabled = true;
		pAnimPlayer.SwitchAnimation(false);
		iTween.MoveTo(pAnimRole.RoleObject, iTween.Hash("path", iTweenPath.GetPath("Role_move_"+pRoadNum.ToString()), "movetopath", false, "orienttopath", isOrient, "speed", 1.5f, "easetype", iTween.EaseType.linear));
	}
	
	private void RoleRotate(TallenorAnimationFlowRole pAnimRole)
	{
		iTween.RotateTo(pAnimRole.RoleObject, iTween.Hash());
	}
	
	/// <summary>
	/// Does nothing when music is off, the character has no AudioSource or the clip fails to load.
	/// A one-shot sound plays over the assigned clip; otherwise the clip replaces it and loops as
	/// asked.
	/// </summary>
	private void PlayAnimFlowAudio(string pAudioResName, bool pIsLooped = false, bool pIsOnce = false, float pAudioVolume = 0.7f)
	{
		if(!mGameMainController.MusicIsOn)
		{
			return;
		}
		
		AudioSource audioSource = mCharacterTrans.audio;
		if(audioSource == null)
		{
			return;
		}
		
		AudioClip clip = Resources.Load(pAudioResName, typeof(AudioClip)) as AudioClip;
		
		if(clip == null)
		{
			return;
		}
		
		if(!pIsOnce)
		{
			audioSource.clip = clip;
			audioSource.loop = pIsLooped;
			audioSource.Play();
		}
		else
		{
			mCharacterTrans.audio.PlayOneShot(clip);
		}
	}
	
	/// <summary>
	/// Only acts on a clip assigned to the source. It stops the clip, unloads it and clears the
	/// reference, so a later pause has nothing to act on.
	/// </summary>
	private void StopAnimFlowAudio()
	{
		if(mCharacterTrans == null)
		{
			return;
		}
		
		AudioSource audioSource = mCharacterTrans.audio;
		if(audioSource == null)
		{
			return;
		}
		if(audioSource.clip == null)
		{
			return;
		}
		
		audioSource.Stop();
		audioSource.loop = false;

		Resources.UnloadAsset(audioSource.clip);
		audioSource.clip = null;
	}
	
	/// <summary>
	/// Does nothing unless a clip is assigned; false resumes with Play.
	/// </summary>
	private void PauseAnimFlowAudio(bool pIsPause = true)
	{
		if(mCharacterTrans == null)
		{
			return;
		}
		AudioSource audioSource = mCharacterTrans.audio;
		if(audioSource == null)
		{
			return;
		}
		if(audioSource.clip == null)
		{
			return;
		}
		
		if(pIsPause)
		{
			audioSource.Pause();
		}
		else
		{
			audioSource.Play();
		}
	}
	
	private void MuteAnimFlowAudio(bool isMuteAudio = false)
	{
		if(mCharacterTrans == null)
		{
			return;
		}
		AudioSource audioSource = mCharacterTrans.audio;
		if(audioSource == null)
		{
			return;
		}

		audioSource.mute = isMuteAudio;
	}
	
	private bool IsMuteAnimFlowAudio
	{
		get
		{
			return mCharacterTrans.audio.mute;
		}
	}

	/// <summary>
	/// Handed to AnimFlowPlay as the clip-changed callback; it takes no action.
	/// </summary>
	private void OnAnimFlowClipChanged(bool pCanSwitchCamera)
	{
	}

	/// <summary>
	/// For each role object, stops and disables any idle player, reparents it to the character root
	/// at identity local pose, and stops its Animation.
	/// </summary>
	private void UnbindRolesFromCharacterBone()
	{
		foreach(GameObject go in mRoleObjects.Values)
		{
			TallenorRoleIdleAnimationPlayer idlePlayer = go.GetComponent<TallenorRoleIdleAnimationPlayer>();
			if(idlePlayer != null)
			{
				idlePlayer.StopAnimation();
				idlePlayer.enabled = false;
			}
			
			go.transform.parent = mCharacterRootTrans;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = Vector3.one;
			
			go.animation.Stop();
		}
	}
	
	private IEnumerator FlasherDelay()
	{	
		yield return new WaitForSeconds(0.9f);

		// Started at t = 30, this sets the window at t = 30.9 to end at t = 46.4.
		mFlashWindowEndTime = Time.time + 15.5f;
	}
	
	#region free walk
	
	/// <summary>
	/// The fade runs only when leaving flow mode. Behind the white mask the flow stops and the
	/// character is re-shown. The agent, pose data and camera follow are set up whether or not a
	/// fade ran, and the status becomes FreeWalk only at the end, so PlayUpdate and gestures wait
	/// for the setup.
	/// </summary>
	private IEnumerator SwitchToFreeWalkMode()
	{
		bool isFading = mPlayStatus == PlayStatus.TtaiFlow;
		mPlayStatus = PlayStatus.SwitchMode;
		isProjectLookat = false;

		if(isFading)
		{
			isFading = true;
			yield return StartCoroutine(mGameMainController.MainScreenMask.FadeMask(Color.white, 1.0f));
			mAnimFlowController.AnimFlowStop();

			yield return StartCoroutine(BindRolesToCharacterBone());
			
			mAnimFlowRoles[0].RoleObject.SetActive(true);
		}
		mParticleEffectButton.SetActive(true);
		mCharacterRootAgent.enabled = true;
		
		mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterTShowPoseAnimPlayerData, true, true);
		mCharacterAnimationPlayer.enabled = true;
		
		// The camera starts at local (0.35, 0.8, 1.2) before follow takes over; the fade back
		// lasts 1 second.
		mMainCamera.transform.localPosition = new Vector3(0.35f, 0.8f, 1.2f);
		mMainCamera.transform.localRotation = Quaternion.identity;
		mMainCamera.transform.localScale = Vector3.one;
		mCameraFollow.enabled = true;
		
		if(isFading)
		{
			mGameMainController.ScreenFadeMask(new Color(1.0f, 1.0f, 1.0f, 0.0f), 1.0f);
		}
		
		mGameMainController.PlayBgMusic(mData.BgMusicContentInfo(GameBgMusicType.TtaiFreeWalk), true);
		
		mPlayStatus = PlayStatus.FreeWalk;
	}
	
	/// <summary>
	/// Sets the agent's destination. A separate path calculation places a marker 0.05 above the
	/// path's last corner for 1.2 seconds.
	/// </summary>
	private void MoveCharacterRootToPosition(Vector3 pPos)
	{
		mCharacterRootAgent.destination = pPos;
			
		NavMeshPath rootPath = new NavMeshPath();
		if(mCharacterRootAgent.CalculatePath(pPos, rootPath))
		{
			string particleEffectResourceName = mEffectResourceName[2];
			if(particleEffectResourceName != null) 
        	{ 
            	GameObject tapMarker = Instantiate(Resources.Load (particleEffectResourceName, typeof(GameObject))) as GameObject;
            	tapMarker.transform.position = rootPath.corners[rootPath.corners.Length - 1] + Vector3.up * 0.05f;
            	Destroy(tapMarker, 1.2f); 
        	} 
		}

		// The facing is flattened to the root's own height, so the root turns only about the
		// vertical axis, at 300 degrees per second.
		Vector3 delta = new Vector3(pPos.x, mCharacterRootTrans.position.y, pPos.z) - mCharacterRootTrans.position;
		Quaternion targetDirection = Quaternion.LookRotation(delta);
		
		iTween.RotateTo(mCharacterRootTrans.gameObject, iTween.Hash("rotation", targetDirection.eulerAngles, "speed", 300.0f));
		
		// The walk animation is applied only when a walk begins; retargeting during a walk keeps
		// it running.
		if(!mCharacterIsWalking)
		{
			mCharacterIsWalking = true;
			
			mData.CharacterFreeWalkAnimPlayerData.SwitchProbability = -1.0f;
			mData.CharacterFreeWalkAnimPlayerData.Reset();
			
			mCharacterAnimationPlayer.UpdateAnimationDatas(mData.CharacterFreeWalkAnimPlayerData, true, false);
		}
	}
	#endregion
	
	//free walk mode use same role instance with animation mode
	private IEnumerator BindRolesToCharacterBone()
	{
		// The character is activated and given a frame before its animation is rewound and
		// stopped, so it appears at the first frame of its clip.
		mCharacterTrans.gameObject.SetActive(true);
		yield return new WaitForEndOfFrame();
		
		//pause animation
		mCharacterTrans.animation.Rewind();
		mCharacterTrans.animation.Stop();
	}
	#region scene interactions
	/// <summary>
	/// Callbacks from an interaction other than the current one are ignored. After clearing the
	/// state, a queued tap is replayed only in free walk.
	/// </summary>
	private void OnSceneInteractionFinished(GameSceneContentInteraction pInteraction, bool pInterrupted)
	{
        if(pInteraction != mCurrInteraction)
        {
            return;
        }
		
		mCurrInteraction = null;
        mInteractionIsProcessing = false;
       
        if(mPlayStatus != PlayStatus.FreeWalk)
        {
            return;
        }
		
        if(mHasWaitingContent)
        {
            mHasWaitingContent = false;
			ProcessSceneHitContent(mExpectedMovePoint, mExpectedInteraction);
			mExpectedInteraction = null;
        }
    }
  
	/// <summary>
	/// An interaction whose spot is already reached runs at once. Otherwise it becomes the expected
	/// interaction and the character walks to its trigger spot, where PlayUpdate runs it. A tap
	/// without an interaction just walks to the hit point.
	/// </summary>
	private void ProcessSceneHitContent(Vector3 pHitPoint, GameSceneContentInteraction pHitInteraction)
	{
		if(pHitInteraction != null)
		{
			if(pHitInteraction.IsTriggerLocationReached)
			{
				ProcessSceneInteraction(pHitInteraction);
			}
			else
			{
	            mExpectedInteraction = pHitInteraction;
	            MoveCharacterRootToPosition(mExpectedInteraction.TargetTriggerPosition);
			}
			
		}
		else
        {
        	MoveCharacterRootToPosition(pHitPoint);
        }
	} 
	
	private void ProcessSceneInteraction(GameSceneContentInteraction pHitInteraction)
	{
        // Setting both fields before TriggerInteraction means a finish callback raised during that
        // call finds mCurrInteraction matching and is not dropped.
        mInteractionIsProcessing = true;
        mCurrInteraction = pHitInteraction;
        
        mCurrInteraction.TriggerInteraction();
	}

	#endregion 
}
