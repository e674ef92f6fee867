using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


[AddComponentMenu("Game/Main Controller")]
public class GameMainController : MonoBehaviour, ITallenorSceneManagerController
{
	private enum GameStatus
	{
		Non = 0,
		Init,
		Prepare,
		SwitchScene,
		Play,
	}
	
	#region NGUI Objects Reference

	private Transform _screenRootTrans;
	private Transform _sceneRoot;
	private Transform _uiRoot;
	private Transform _sceneContentRootTrans;
	private Transform _sceneBackgroundRootTrans;
	private Transform _sceneCharacterRootTrans;
	private Transform _sceneMainCharacterTrans;
	private Camera _sceneMainCamera;
	private ParticleSystem _sceneMainCharacterSuitEffect;
	
	private GameGesturePanel _gesturePanel;
	
	private TallenorUIScreenMask _screenMask;
	#endregion
	
	#region Gesture recognizers
	
	private TapRecognizer TapRecognizer;
	private DragRecognizer DragRecognizer;
	private DragRecognizer TwoFingerDragRecognizer;
	private PinchRecognizer PinchRecognizer;
	private SwipeRecognizer SwipeRecognizer;
		
	#endregion
	
	private GameStatus mGameStatus = GameStatus.Non;
	
	#region Scene Datas and Related
	
	private Dictionary<GameSceneId, GameSceneData> mSceneManagerDatas;	
	private Dictionary<GameSceneId, GameSceneManagerBase> mRetainedSceneManagers;	
	private List<GameSceneId> mPassedSceneIds;
	
	private GameSceneId mWillEnteredSceneId = GameSceneId.Non;
	private GameSceneManagerBase mCurrSceneManager = null;
	private List<GameTransitionData> mSceneTransitionDatas;
	
	private bool mSceneTransitionIsPlaying;
	private bool mOldSceneDidExit;
	private bool mNewSceneWillEnter;
	private bool mNewSceneDidEnter;
	private bool mTransitionIsRunning;

	#endregion
	
	#region Plugins and Related

	private GameData mData;
	
	private GamePluginManager	mPluginManager;
	
	private TallenorDressController mDressController;
	private bool mBasicDressStartPrepared = false;
	#endregion

	#region Proerties of MonoBehaviour
	
	private static GameMainController mSharedController = null;
	
	private string mCurrBgMusicName = null;
	private GameBgMusicContentInfo mGameBgMusicContentInfo = null;
	private bool mGameQuitIsProcessing = false;
	#endregion

	public GameMainController ()
	{
	}

	#region From ITallenorSceneManagerController

		#region Scene Transition Methods (Call from Scene Managers)

	void ITallenorSceneManagerController.OnSceneWillEnter(TallenorSceneManagerBase pSceneManager)
	{
		mNewSceneWillEnter = true;
	}
	
	void ITallenorSceneManagerController.OnSceneDidEnter(TallenorSceneManagerBase pSceneManager)
	{
		mNewSceneDidEnter = true;
	}
	
	void ITallenorSceneManagerController.OnSceneWillExit(TallenorSceneManagerBase pSceneManager)
	{
		if (pSceneManager != mCurrSceneManager)	return;
		if (mSceneManagerDatas.ContainsKey(mWillEnteredSceneId))
			mCurrSceneManager.IsSceneRetained = mSceneManagerDatas[mWillEnteredSceneId].isAdditive;
		
		mOldSceneDidExit = false;
		
		StartCoroutine(SceneSwitchTransition());
	}
	
	void ITallenorSceneManagerController.OnSceneDidExit(TallenorSceneManagerBase pSceneManager)
	{
		pSceneManager.gameObject.SetActive(false);
		if (pSceneManager != mCurrSceneManager) {
			Destroy(pSceneManager.gameObject);
			return;
		}
		
		mOldSceneDidExit = true;
	}

		#endregion
		
		#region Gesture Events/Callbacks Methods (Call from Scene Managers)
		
	TapRecognizer ITallenorSceneManagerController.GestureTapRecognizer {
		get {
			return TapRecognizer;
		}
	}
	
	DragRecognizer ITallenorSceneManagerController.GestureDragRecognizer {
		get {
			return DragRecognizer;
		}
	}
	
	PinchRecognizer ITallenorSceneManagerController.GesturePinchRecognizer {
		get {
			return PinchRecognizer;
		}
	}
	
	SwipeRecognizer ITallenorSceneManagerController.GestureSwipeRecognizer {
		get {
			return SwipeRecognizer;
		}
	}

	DragRecognizer ITallenorSceneManagerController.GestureTwoFingerDragRecognizer {
		get {
			return TwoFingerDragRecognizer;
		}
	}
	
		#endregion
		
		#region NGUI Objects Accessing Methods (Call from Scene Managers)
		
	Transform ITallenorSceneManagerController.SceneContentRootTrans {
		get {
			return _sceneContentRootTrans;
		}
	}
	
	Transform ITallenorSceneManagerController.SceneBackgroundRootTrans {
		get {
			return _sceneBackgroundRootTrans;
		}
	}
	
	Transform ITallenorSceneManagerController.SceneUIRootTrans {
		get {
			return _uiRoot;
		}
	}

		#endregion
		
		#region Readiness Methods (Call from Scene Managers)

	bool ITallenorSceneManagerController.IsReadyForSceneInit {
		get {
			return (mGameStatus == GameStatus.Play || mGameStatus == GameStatus.Prepare);
		}
	}
	
	bool ITallenorSceneManagerController.IsReadyForScenePlay {
		get {
			return (mGameStatus == GameStatus.Play && !mSceneTransitionIsPlaying);
		}
	}

	bool ITallenorSceneManagerController.IsReadyForSceneExit {
		get {
			return (mGameStatus == GameStatus.Play && !mSceneTransitionIsPlaying);
		}
	}
		#endregion
		
	#endregion
		
		#region Methods of MonoBehaviour
		
	// Awake is called when the script instance is being loaded.
    void Awake()
	{
		if (mSharedController) {
			#if UNITY_EDITOR
			Debug.Log("Duplicated GameMainController Destroyed ...");
			#endif
			Destroy(this);
			return;
		}
		
		DontDestroyOnLoad(this);
		mSharedController = this;
		
		// 预先设置背景音乐播放音量，这个在 GameMainController 启动后就要马上使用
		audio.volume = 0.7f;
	}
	
	void Start ()
	{
		InitGlobalReferences();
		
		_screenMask.MaskColor = Color.white;
		_screenMask.ColliderEnabled = true;
 		mGameStatus = GameStatus.Init;
	}
	
	// 管理应用进入后台或从后台唤醒的事件（仅对手机有效）
	void OnApplicationPause(bool pPause)
	{
		if (pPause) {
			if (mData != null)	mData.SaveRecord();
		} else {
			if (mPluginManager != null)
				mPluginManager.CleanLocalNotifications();
			ShouldCheckDailyPresent = true;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		switch (mGameStatus) {
		case GameStatus.Init:
			InitSceneDatas();
			
			InitGestureRecognizers();
			InitDataConfigurations();
			
			mWillEnteredSceneId = GameSceneId.Main;
			ActivateWillEnteredScene();
			
			mGameStatus = GameStatus.Prepare;
			StartCoroutine(PrepareGamePlay());
			break;
		}
		
		if (mPluginManager != null && mPluginManager.BackKeyIsTouched)
			ProcessBackKeyEvent();
	}
	
	#endregion

	#region Properties of GameMainController

	public static GameMainController SharedController {
		get {
			return mSharedController;
		}
	}
	
	public Transform ScreenRootTrans {
		get {
			return _screenRootTrans;
		}
	}
	
	public Transform SceneRootTrans {
		get {
			return _sceneRoot;
		}
	}
	
	public Transform SceneCharacterRootTrans {
		get {
			return _sceneCharacterRootTrans;
		}
	}

	public Transform SceneCharacterTrans {
		get {
			return _sceneMainCharacterTrans;
		}
	}

	public TallenorUIScreenMask MainScreenMask {
		get {
			return _screenMask;
		}
	}	
	
	public float SceneContentScaleMaxRatio {
		get {
			return 6f;
		}
	}

	public string ScreenshotPath {
		get {
			return Application.temporaryCachePath + "/TallenorFashion."+ TallenorPlatformSpecialSettings.DefaultImageFormat;
		}
	}

	public bool ShouldCheckDailyPresent { get; set; }
	public bool ScreenPopupIsShowing { get; set; }

	public bool IsLowEndDevice { get; set; }
	public bool IsHighEndDevice { get; set; }
	
	public bool HaveEnteredTtaiScene {
		get {
			return PlayerPrefs.HasKey("haveEnteredTtai");
		}
	}
	#endregion
	
	#region Methods of GameMainController
	
	#region Initialization Methods
	
	IEnumerator PrepareGamePlay()
	{
		StartCoroutine(_screenMask.FadeMask(new Color(1, 1, 1, 0f), 1f));
		_screenMask.ColliderEnabled = false;
		
		if (mPluginManager.IsPromotionEnabled) {
			yield return StartCoroutine(mPluginManager.PromotionViewShow(null));
		}
	    
		mGameStatus = GameStatus.Play;
	}
	
	private void InitGlobalReferences()
	{
		_screenRootTrans = GameObject.FindWithTag("Screen_Root").transform;
		_uiRoot = GameObject.FindWithTag("UI_Root").transform;
		_sceneRoot = GameObject.FindWithTag("Scene_Root").transform;
		
		_sceneContentRootTrans = GameObject.FindWithTag("Scene_Content_Root").transform;
		_sceneBackgroundRootTrans = GameObject.FindWithTag("Scene_Background_Root").transform;
		_sceneCharacterRootTrans = GameObject.FindWithTag("Scene_Character_Root").transform;
		_sceneMainCharacterTrans = GameObject.FindWithTag("Player").transform;
		
		_sceneMainCamera = Camera.main;		
		_sceneMainCharacterSuitEffect = GameObject.FindWithTag("Scene_Character_ParticleEffect").particleSystem;
		
		_gesturePanel = GameObject.FindWithTag("UIPanel_GestureIcon").GetComponent<GameGesturePanel>();
		
		IsLowEndDevice = TallenorPlatformSpecialSettings.IsLowEndDevice;
		IsHighEndDevice = TallenorPlatformSpecialSettings.IsHighEndDevice;

		_screenMask = _screenRootTrans.GetComponentInChildren<TallenorUIScreenMask>();
				
		DontDestroyOnLoad(_screenRootTrans.root);
		DontDestroyOnLoad(_uiRoot.root);
		DontDestroyOnLoad(_sceneRoot.root);
		
		if (IsLowEndDevice) {
			AntialiasingAsPostEffect antialiasingScript = _sceneMainCamera.GetComponent<AntialiasingAsPostEffect>();
			if (antialiasingScript != null) {
				Destroy(antialiasingScript);
			}
		}
	}
	
	private void InitGestureRecognizers()
	{
		_gesturePanel.ResetShowedGestureTypes(null);
		
    	FingerGestures gestureSource = GetComponentInChildren<FingerGestures>();
  		GameObject go = gestureSource.gameObject;
    	
    	TapRecognizer = go.AddComponent<TapRecognizer>();
		TapRecognizer.UseSendMessage = false;
		TapRecognizer.IsExclusive = true;
		
		DragRecognizer = go.AddComponent<DragRecognizer>();
		DragRecognizer.UseSendMessage = false;
		DragRecognizer.IsExclusive = true;
		TwoFingerDragRecognizer = go.AddComponent<DragRecognizer>();
		TwoFingerDragRecognizer.RequiredFingerCount = 2;
		TwoFingerDragRecognizer.UseSendMessage = false;
		TwoFingerDragRecognizer.IsExclusive = true;
		
		PinchRecognizer = go.AddComponent<PinchRecognizer>();
		PinchRecognizer.UseSendMessage = false;
		PinchRecognizer.IsExclusive = true;
		
		SwipeRecognizer = go.AddComponent<SwipeRecognizer>();
		SwipeRecognizer.UseSendMessage = false;		
		SwipeRecognizer.IsExclusive = true;
		
	}

	private void InitDataConfigurations()
	{
		TallenorGlobalDefs.Settings_MusicIsOn = true;
		ShouldCheckDailyPresent = true;
		ScreenPopupIsShowing = false;
		mGameQuitIsProcessing = false;
		
		mData = GameData.SharedData;
        mData.Init();
		mPluginManager = GamePluginManager.ShareManager;
		mPluginManager.Init();
		
		mDressController = TallenorDressController.SharedController;
		mDressController.MainCharacterSuitEffect = _sceneMainCharacterSuitEffect;
		mBasicDressStartPrepared = false;
	}

	private void InitSceneDatas()
	{
		// 建立一个场景数据字典
		mSceneManagerDatas = new Dictionary<GameSceneId, GameSceneData>();
		GameSceneData sceneData = new GameSceneData(GameSceneId.Main, "scene_manager_main");
		mSceneManagerDatas.Add(sceneData.sceneId, sceneData);
		
		sceneData = new GameSceneData(GameSceneId.Dress, "scene_manager_dress");
		mSceneManagerDatas.Add(sceneData.sceneId, sceneData);
		
		sceneData = new GameSceneData(GameSceneId.Store, "scene_manager_store");
		mSceneManagerDatas.Add(sceneData.sceneId, sceneData);
		
		sceneData = new GameSceneData(GameSceneId.Ttai, "scene_manager_ttai");
		mSceneManagerDatas.Add(sceneData.sceneId, sceneData);
		
		sceneData = new GameSceneData(GameSceneId.Yingpeng, "scene_manager_yingpeng");
		mSceneManagerDatas.Add(sceneData.sceneId, sceneData);
		
		sceneData = new GameSceneData(GameSceneId.Photo_ImageCamera, "scene_manager_photo_image_camera");
		mSceneManagerDatas.Add(sceneData.sceneId, sceneData);
		
		// 建立一个存留场景字典
		mRetainedSceneManagers = new Dictionary<GameSceneId, GameSceneManagerBase>();
		
		// 建立已通过的场景链
		mPassedSceneIds = new List<GameSceneId>();
		
		// 标记场景状态
		mWillEnteredSceneId = GameSceneId.Non;
		mCurrSceneManager = null;
		
		// 建立转场数据列表
		mSceneTransitionDatas = new List<GameTransitionData>();
		GameTransitionData transitionData = new GameTransitionData("UI Root (2D) - Transition", "in", "idle", "out");
		mSceneTransitionDatas.Add(transitionData);
	}
	
	#endregion



	#region Scene Transition Methods

	public void WillSwitchNextScene(GameSceneId pSceneId)
	{
		mWillEnteredSceneId = pSceneId;
	}
	
	public void WillReturnPrevScene()
	{
		if (mPassedSceneIds.Count > 1) {
			mPassedSceneIds.RemoveAt(mPassedSceneIds.Count - 1);
			WillSwitchNextScene(mPassedSceneIds[mPassedSceneIds.Count - 1]);
		} else {		// fallback to main scene
			mPassedSceneIds.Clear();
			WillSwitchNextScene(GameSceneId.Main);
		}
	}

	private void ActivateWillEnteredScene()
	{
		#region Record and clean the Scenes which should in Backward-Stack
		// Record and clean the Scenes which should in Backward-Stack
		int index = mPassedSceneIds.IndexOf(mWillEnteredSceneId);
		if (index < 0) {
			mPassedSceneIds.Add(mWillEnteredSceneId);
		} else if (index < mPassedSceneIds.Count - 1) {
			for (var i = mPassedSceneIds.Count - 1; i > index; --i) {
				var backwardingSceneId = mPassedSceneIds[i];
				if (mRetainedSceneManagers.ContainsKey(backwardingSceneId))
				{
					var backwardingScene = mRetainedSceneManagers[backwardingSceneId];
					mRetainedSceneManagers.Remove(backwardingSceneId);
					Destroy(backwardingScene.gameObject);
				}
			}
			mPassedSceneIds.RemoveRange(index + 1, mPassedSceneIds.Count - index - 1);
		}
		#endregion
		
		mNewSceneWillEnter = false;
		mNewSceneDidEnter = false;
		
		// 检查是否已经存在相应的场景对象，如果存在就恢复之
		if (mRetainedSceneManagers.ContainsKey(mWillEnteredSceneId))
		{
			mCurrSceneManager = mRetainedSceneManagers[mWillEnteredSceneId];
			mRetainedSceneManagers.Remove(mWillEnteredSceneId);
			mCurrSceneManager.gameObject.SetActive(true);
			
			Debug.Log((Time.frameCount + " activate existed scene :" + mCurrSceneManager.SceneId));
			return;
		}

		// 加载并激活新的场景文件
		var sceneManagerRsrcName = mSceneManagerDatas[mWillEnteredSceneId].managerNameInResources;
		GameObject prefab = Resources.Load(sceneManagerRsrcName) as GameObject;
		GameObject sceneMgrObj = TallenorGlobalDefs.AddChild(this.gameObject, sceneManagerRsrcName, prefab);
		if (sceneMgrObj == null)	return;
		
		mCurrSceneManager = sceneMgrObj.GetComponent<GameSceneManagerBase>();
		// 传贮主控制器及场景 ID 给场景管理器
		mCurrSceneManager.MainController = this;
		mCurrSceneManager.SceneId = mWillEnteredSceneId;		
		
		mWillEnteredSceneId = GameSceneId.Non;
		Debug.Log((Time.frameCount + " create new scene :" + mCurrSceneManager.SceneId));
	}
	#endregion

	#region Methods for Scene Content Scaling
	
	public Camera SceneMainCamera {
		get {
			return _sceneMainCamera;
		}
	}
	#endregion

	#region Musics/Sounds Methods
	
	public bool MusicIsOn {
		get {
			return TallenorGlobalDefs.Settings_MusicIsOn;
		}
		set {
			if (TallenorGlobalDefs.Settings_MusicIsOn == value)
				return;
			
			TallenorGlobalDefs.Settings_MusicIsOn = value;
			
			mDressController.DressSoundEffectDisabled = !TallenorGlobalDefs.Settings_MusicIsOn;
			
			if (audio != null) {
				if (TallenorGlobalDefs.Settings_MusicIsOn) {
					audio.Play();
				} else {
					audio.Stop();
				}
			}

			if (mCurrSceneManager != null)
				mCurrSceneManager.SwitchSceneSound(TallenorGlobalDefs.Settings_MusicIsOn);		// 背景音乐开关
		
			if (_screenRootTrans != null) {
				UIPlaySound[] uiSounds = _screenRootTrans.GetComponentsInChildren<UIPlaySound>(true);
				if (uiSounds != null) {
					foreach (UIPlaySound uiSound in uiSounds) uiSound.enabled = TallenorGlobalDefs.Settings_MusicIsOn;
				}
			}
		}
	}

	#endregion

	#region Screen Switch/Transition Methods
	
	private IEnumerator SceneSwitchTransition()
	{
		GameTransitionData transitionData = null;
		GameObject transitionObj = null;
		Animation[] transAnims = null;
		
		bool animsIsPlaying = true;
		
		mSceneTransitionIsPlaying = true;
		
		if (!TallenorPlatformSpecialSettings.IsLowEndDevice) {
			// 预载转场画面
			transitionData = mSceneTransitionDatas[UnityEngine.Random.Range(0, mSceneTransitionDatas.Count)];
			transitionObj = Instantiate(Resources.Load(transitionData.nameInResources)) as GameObject;
			DontDestroyOnLoad(transitionObj);
			
			transAnims = transitionObj.GetComponentsInChildren<Animation>();
			foreach (Animation anim in transAnims)	{
				anim.Play(transitionData.inAnimationName);
			}
			
			while (animsIsPlaying)
			{
				yield return new WaitForEndOfFrame();
				foreach (Animation anim in transAnims)	if (!anim.isPlaying)	animsIsPlaying = false;
			}
			
			foreach (Animation anim in transAnims)	anim.Play(transitionData.idleAnimationName);
		} else {
			mPluginManager.StartActivityIndicator(Localization.Get("txt_loading_info_processing"));
			_screenMask.ColliderEnabled = true;
			yield return StartCoroutine(_screenMask.FadeMask(Color.black, 1f));
		}
		
		mSceneTransitionIsPlaying = false;
		
		// 等待当前场景退场
		while (!mOldSceneDidExit) yield return new WaitForEndOfFrame();
		mOldSceneDidExit = false;
	
		// 备份当前场景入列，否则销毁
		if (mCurrSceneManager.IsSceneRetained)	mRetainedSceneManagers.Add(mCurrSceneManager.SceneId, mCurrSceneManager);
		else							Destroy(mCurrSceneManager.gameObject);
		mCurrSceneManager = null;
		
		// 清理内存垃圾
		if (mPluginManager.ShouldCleanAssetsAfterSceneExited) {
			yield return StartCoroutine(TallenorGlobalDefs.CleanUnusedAssets());
		}
		
		// 若为试装则准备基础搭配
		if (!mBasicDressStartPrepared) {
			mBasicDressStartPrepared = true;
			mDressController.PrepareDressDatas();
			while (!mDressController.AllsDressDataPrepareIsReady) {
				yield return new WaitForEndOfFrame();
			}
			
			mDressController.SetDressCharacter(_sceneMainCharacterTrans, mData.CharacterRootBoneName);
			
			mDressController.PrepareBasicDress();
			while (!mDressController.AllBasicDressPrepareIsReady) {
				yield return new WaitForEndOfFrame();
			}
		}
		
		_screenMask.MaskColor = Color.clear;
		_gesturePanel.ResetShowedGestureTypes(null);
		
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		// 切换场景
		ActivateWillEnteredScene();
		while (!mNewSceneWillEnter)	yield return new WaitForEndOfFrame();
		mNewSceneWillEnter = false;
		
		// 播放转场的 OUT 动画
		mSceneTransitionIsPlaying = true;
		
		if (!TallenorPlatformSpecialSettings.IsLowEndDevice) {
			foreach (Animation anim in transAnims)	{
				anim.Play(transitionData.outAnimationName);
			}
			
			animsIsPlaying = true;
			while (animsIsPlaying)
			{
				yield return new WaitForEndOfFrame();
				foreach (Animation anim in transAnims)	if (!anim.isPlaying)	animsIsPlaying = false;
			}
			Destroy(transitionObj);
			transitionObj = null;
		} else {
			yield return StartCoroutine(_screenMask.FadeMask(Color.clear, 1f));
			_screenMask.ColliderEnabled = false;
			mPluginManager.StopActivityIndicator();
		}
		
		mSceneTransitionIsPlaying = false;
		
		while (!mNewSceneDidEnter)	yield return new WaitForEndOfFrame();
		mNewSceneDidEnter = false;
		
		yield return StartCoroutine(TallenorGlobalDefs.CleanUnusedAssets());
	}
	
	public void RequestCleanAssets()
	{
		if (this.gameObject.activeInHierarchy)
			StartCoroutine(TallenorGlobalDefs.CleanUnusedAssets());
	}
	#endregion
	
	public void ScreenFadeMask(Color pToColor, float pDuration)
	{
		StartCoroutine(MainScreenMask.FadeMask(pToColor, pDuration));
	}
	
	#region Related Methods for Items Wearing
	
	public void LoadGameObjectModel(GameObject pGo, string pModelResName)
	{
		if (pGo == null) return;
		
		if (string.IsNullOrEmpty(pModelResName))	return;
		
		GameObject loadedObj = Instantiate(Resources.Load(pModelResName, typeof(GameObject))) as GameObject;
		if(loadedObj == null)	return;
		SkinnedMeshRenderer[] itemRenderers = loadedObj.GetComponentsInChildren<SkinnedMeshRenderer>();
		
		if (itemRenderers == null || itemRenderers.Length <= 0)  return;
		
		Transform[] figureBones = pGo.GetComponentsInChildren<Transform>();
		List<Transform> relatedBones = new List<Transform>(figureBones.Length);
		
		foreach (SkinnedMeshRenderer sRenderer in itemRenderers) {
			Transform[] itemBones = sRenderer.bones;
			foreach (Transform itemBone in itemBones) {
				foreach (Transform figureBone in figureBones) {
					if (figureBone.name == itemBone.name && !figureBone.GetComponent<SkinnedMeshRenderer>()) {
						relatedBones.Add(figureBone);
						break;
					}
				}
			}
			
			sRenderer.bones = relatedBones.ToArray();
			relatedBones.Clear();
			sRenderer.transform.parent = pGo.transform;
			sRenderer.gameObject.layer = pGo.layer;
			sRenderer.updateWhenOffscreen = true;
		}
		
		Destroy(loadedObj);
	}
	
	public void UnloadGameObjectModel(GameObject pGo)
	{
		if (pGo == null) return;
		
		SkinnedMeshRenderer[] itemRenderers = pGo.GetComponentsInChildren<SkinnedMeshRenderer>();
		if (itemRenderers == null || itemRenderers.Length <= 0)  return;
		
		foreach(SkinnedMeshRenderer r in itemRenderers) {
			Destroy(r.gameObject);
		}
	}
	#endregion

	#region Related Methods for BGMs Playing

	public void MuteBgMusic(bool isMute =  false)
	{
		if (audio == null) return;
		
		audio.mute = isMute;
	}
	
	public void PlayBgMusic(GameBgMusicContentInfo pGameBgMusicContentInfo, bool pIsLooped = true)
	{
		if (audio == null ||
			string.IsNullOrEmpty(pGameBgMusicContentInfo.BgMusicName))
			return;

		if (!audio.enabled) return;
		
		audio.volume = pGameBgMusicContentInfo.BgMusicVolume;
		
		//1
		if (mCurrBgMusicName == pGameBgMusicContentInfo.BgMusicName) {
			
			if (audio.loop && pIsLooped) {
				if (!audio.isPlaying && MusicIsOn) audio.Play();
			} else if (audio.loop) {	// && !pIsLooped
				audio.loop = false;
			} else {
				audio.loop = pIsLooped;
				if (!audio.isPlaying && MusicIsOn) audio.Play();
			}
			
			return;
		}

		//2
		if (audio.clip != null) {
			Resources.UnloadAsset(audio.clip);
			audio.clip = null;
		}
		
		mGameBgMusicContentInfo = pGameBgMusicContentInfo;
		mCurrBgMusicName = pGameBgMusicContentInfo.BgMusicName;
		var clip = Resources.Load(mCurrBgMusicName, typeof(AudioClip)) as AudioClip;
		if (clip != null) {
			audio.loop = pIsLooped;
			audio.clip = clip;
			if (MusicIsOn)	audio.Play();
		}
	}
	
	public void StopBgMusic()
	{
		if (audio == null) return;
		audio.Stop();
	}
	
	public void ResumeBgMusic()
	{
		PlayBgMusic(mGameBgMusicContentInfo, true);
	}
	
	public GameBgMusicContentInfo BgMusicContentInfo {
		get {
			return mGameBgMusicContentInfo;
		}
	}

	public bool BgMusicIsPlaying(GameBgMusicContentInfo pBgMusicContentInfo)
	{
		if (audio == null || audio.clip == null)	return false;
		if (audio.clip.name != pBgMusicContentInfo.BgMusicName)
		    return false;
		return audio.isPlaying;
	}
	#endregion
	
	#region Gesture Prompt Methods
	
	public void GesturePromptResetIcons(GameSceneId pSceneId, params TallenorGestureType[] pGestureTypes)
	{
		if (pGestureTypes != null) {
			for (int i = 0; i < pGestureTypes.Length; ++i) {
				if (mData.GestureIconIsUsed(pSceneId, pGestureTypes[i])) {
					pGestureTypes[i] = TallenorGestureType.None;
				}
			}
		}
		
		_gesturePanel.ResetShowedGestureTypes(pGestureTypes);
	}
	
	public void GesturePromptGestureUsed(GameSceneId pSceneId, TallenorGestureType pGestureType)
	{
		_gesturePanel.HideGestureIcon(pGestureType);
		mData.GestureIconUsed(pSceneId, pGestureType);
	}
	#endregion
	
	#region 珠宝的价格修饰 Methods
	
	public void UpdateStoreProductItemPriceLabels()
	{
		if (mCurrSceneManager == null)		return;
		if (!(mCurrSceneManager is GameStoreSceneManager))	return;
		GameStoreSceneManager gameScene = (GameStoreSceneManager)mCurrSceneManager;
		gameScene.UpdateStoreProductItemPriceLabels();
	}
	#endregion


	
	void ProcessBackKeyEvent ()
	{
		switch (mGameStatus)
		{
		case GameStatus.Prepare:
			mPluginManager.PromotionViewClose();
			break;
		case GameStatus.Play:
			if (mCurrSceneManager != null) {
				mCurrSceneManager.ProcessBackEvent();
			}
			break;		
		}
	}
	
	public void WantEndGame()
	{
		if (mGameQuitIsProcessing)	return;
		
		if (mData != null)	mData.SaveRecord();
		
		mGameQuitIsProcessing = true;
		
		StartCoroutine(mPluginManager.AlertViewShow(Localization.Get("txt_prompt_title_info"), Localization.Get("txt_prompt_info_quit_game"), Localization.Get("txt_prompt_exit_button_yes"), Localization.Get("txt_prompt_exit_button_no"), AskForGameQuitPromptFinished));
	}
	
	private void AskForGameQuitPromptFinished(bool pQuitCancelled)
	{
		if (pQuitCancelled) {
			mGameQuitIsProcessing = false;
		} else {
			mPluginManager.Clean();
			Application.Quit();
		}
	}
	
		#endregion
}

internal class GameSceneData
{
	public GameSceneId sceneId;
	public string managerNameInResources;
	public bool isAdditive;
	
	public GameSceneData(GameSceneId pSceneId, string pManagerName, bool pIsAdditive = false)
	{
		sceneId = pSceneId;
		managerNameInResources = pManagerName;
		isAdditive = pIsAdditive;
	}
}



internal class GameTransitionData
{
	public string nameInResources;
	public string inAnimationName;
	public string idleAnimationName;
	public string outAnimationName;
	
	public GameTransitionData(string pName, string pInAnim, string pIdleAnim, string pOutAnim)
	{
		nameInResources = pName;
		inAnimationName = pInAnim;
		idleAnimationName = pIdleAnim;
		outAnimationName = pOutAnim;
	}
}
