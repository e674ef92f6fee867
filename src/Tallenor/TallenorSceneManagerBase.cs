/*
 * Base for scene components, run by a per-frame status machine in Update that waits on a
 * controller at each gate and calls virtual hooks for subclasses to override. Scene elements are
 * inited in Background, Content, UI order and cleaned in reverse. The content root's rotation,
 * scale and position are recorded before init and restored after cleaning. Gesture handlers go
 * onto the controller's recognizers once the scene is inited and come off when it is cleaned or
 * destroyed. A gesture reaches the subclass only while playing, when its type is valid and no
 * active superior gesture suppresses it. MainController must be set before the first Update.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/*
	======== class TallenorSceneManagerBase ========
	Runs one scene from its own Update:
	Init -> (IsReadyForSceneInit, IsSceneReadyForInitialization) -> init elements and gestures ->
	OnSceneWillEnter -> (IsReadyForScenePlay) -> PlayStart, OnSceneDidEnter -> PlayUpdate ... PlayEnd ->
	(IsSceneReadyForExit, IsReadyForSceneExit) -> OnSceneWillExit -> (IsReadyForSceneExit) ->
	clean elements and gestures, Clean -> OnSceneDidExit
*/
public abstract class TallenorSceneManagerBase : MonoBehaviour
{
	/// <summary>
	/// SceneEnter and ScenePlay are left only through PlayStart and PlayEnd, which set the next
	/// status, so an override that skips the base call keeps the scene in place.
	/// </summary>
	public enum SceneStatus
	{
		SceneNon = 0,
		ScenePrepare,		// Init done, waiting to init the scene elements
		SceneEnter,			// elements inited, waiting to play
		ScenePlay,
		SceneEnd,			// play ended, waiting to exit
		SceneExit,			// exit announced, waiting for the controller
		SceneExited,
	}

	/// <summary>
	/// Bit flags so a scene can own any mix, e.g. UI | Content is 3; the default
	/// InitSceneElementTypes owns none.
	/// </summary>
	[Flags]
	public enum SceneElementType
	{
		UI = 1 << 0,
		Content = 1 << 1,
		Background = 1 << 2,
	}

	public GameObject sceneUIObjectPrefab;
	public GameObject sceneBackgroundObjectPrefab;

	protected ITallenorSceneManagerController mMainController;
	protected SceneStatus mSceneStatus = SceneStatus.SceneNon;
	protected SceneElementType mOwnedSceneElementTypes;

	protected Camera mMainCamera;
	protected Transform mUiRootTrans;
	protected Transform mContentRootTrans;
	protected Transform mBackgroundRootTrans;
	/// <summary>
	/// Taken in the first Update before Init, while rotation and scale are recorded later by
	/// RecordInitSceneInfos; ResumeInitSceneInfos puts all three back.
	/// </summary>
	protected Vector3 mContentRootOriginPos;
	/// <summary>
	/// Camera-to-background-root distance at scene init, used by GenerateBackgroundUiTexture as the
	/// reference distance.
	/// </summary>
	protected float mBackgroundDistance;

	#region Gestures

	protected TallenorGestureType mValidGestureTypes;
	// key: the superior gesture, value: the inferior gestures it suppresses while in progress
	protected Dictionary<TallenorGestureType, TallenorGestureType[]> mInferiorityGestureMaps;

	private bool mGestureHandlersAdded;
	/// <summary>
	/// A bit stays set from a continuous gesture's Started or Updated event until its Ended event.
	/// </summary>
	private TallenorGestureType mContinuousGesturesInProgress;
	private TallenorGestureType mMomentGestures;
	/// <summary>
	/// Frame in which mMomentGestures was collected; -1 matches no frame before the first tap or
	/// swipe.
	/// </summary>
	private int mMomentGesturesFrame = -1;

	#endregion

	private Quaternion mContentRootOriginRotation;
	private Vector3 mContentRootOriginScale;

	#region Properties

	/// <summary>
	/// Write-only; the first Update reads the camera and the content and background roots from it.
	/// </summary>
	public virtual ITallenorSceneManagerController MainController
	{
		set
		{
			mMainController = value;
		}
	}

	/// <summary>
	/// Init resets it to false; the base class never reads it.
	/// </summary>
	public bool IsSceneRetained { get; set; }

	#endregion

	#region Methods of MonoBehaviour

	void Update()
	{
		switch (mSceneStatus)
		{
		case SceneStatus.SceneNon:
			mMainCamera = mMainController.SceneMainCamera;
			mContentRootTrans = mMainController.SceneContentRootTrans;
			mBackgroundRootTrans = mMainController.SceneBackgroundRootTrans;
			mContentRootOriginPos = mContentRootTrans.position;

			Init();
			mSceneStatus = SceneStatus.ScenePrepare;
			break;

		case SceneStatus.ScenePrepare:
			if (!mMainController.IsReadyForSceneInit || !IsSceneReadyForInitialization)
			{
				break;
			}

			// The status becomes SceneEnter before OnSceneWillEnter, so the controller is notified
			// with the elements already inited.
			InitScene();
			mSceneStatus = SceneStatus.SceneEnter;
			mMainController.OnSceneWillEnter(this);
			break;

		case SceneStatus.SceneEnter:
			if (!mMainController.IsReadyForScenePlay)
			{
				break;
			}

			// If PlayStart does not set ScenePlay, as the base does, this case runs again next
			// frame and calls OnSceneDidEnter again.
			PlayStart();
			mMainController.OnSceneDidEnter(this);
			break;

		case SceneStatus.ScenePlay:
			PlayUpdate();
			break;

		case SceneStatus.SceneEnd:
			if (!IsSceneReadyForExit || !mMainController.IsReadyForSceneExit)
			{
				break;
			}

			// The scene and the controller must both be ready before the exit is announced.
			mSceneStatus = SceneStatus.SceneExit;
			mMainController.OnSceneWillExit(this);
			break;

		case SceneStatus.SceneExit:
			// waits while the controller's transition covers the scene
			if (!mMainController.IsReadyForSceneExit)
			{
				break;
			}

			// No case handles SceneExited, so after this Update does nothing more.
			CleanScene();
			mSceneStatus = SceneStatus.SceneExited;
			mMainController.OnSceneDidExit(this);
			break;
		}
	}

	void OnDestroy()
	{
		// Does nothing if the handlers were never added or were already removed by CleanScene.
		RemoveGestureHandlers();
	}

	#endregion

	#region Scene Life Cycle

	private void InitScene()
	{
		InitSceneElementTypes();
		InitBackgroundDistance();
		// recorded before the elements move anything, e.g. the runway puts the camera at its flasher
		RecordInitSceneInfos();

		if (IsSceneElementOwned(SceneElementType.Background))
		{
			InitBackground();
		}
		if (IsSceneElementOwned(SceneElementType.Content))
		{
			InitContent();
		}
		if (IsSceneElementOwned(SceneElementType.UI))
		{
			InitUI();
		}

		// Types and maps are set before the handlers are attached, because CanProcessGesture reads
		// both.
		InitSceneGestureTypes();
		InitSceneGestureMaps();
		AddGestureHandlers();

		ProcessWhenSceneInited();
	}

	private void CleanScene()
	{
		// Reverse of the init order.
		if (IsSceneElementOwned(SceneElementType.UI))
		{
			CleanUI();
		}
		if (IsSceneElementOwned(SceneElementType.Content))
		{
			CleanContent();
		}
		if (IsSceneElementOwned(SceneElementType.Background))
		{
			CleanBackground();
		}

		RemoveGestureHandlers();

		// The content root is restored after the elements are cleaned, and Clean runs last.
		ResumeInitSceneInfos();
		Clean();
	}

	private bool IsSceneElementOwned(SceneElementType pType)
	{
		// E.g. owning Content | Background (6) and asking for UI (1) gives 0, so the UI hooks are
		// skipped.
		return (mOwnedSceneElementTypes & pType) != 0;
	}

	protected virtual void Init()
	{
		IsSceneRetained = false;
	}

	protected virtual void Clean()
	{
	}

	protected virtual bool IsSceneReadyForInitialization
	{
		get
		{
			return true;
		}
	}

	protected virtual void InitSceneElementTypes()
	{
		mOwnedSceneElementTypes = 0;
	}

	protected virtual void InitBackgroundDistance()
	{
		mBackgroundDistance = Vector3.Distance(mMainCamera.transform.position, mBackgroundRootTrans.position);
	}

	protected virtual void InitBackground()
	{
	}

	protected virtual void CleanBackground()
	{
	}

	protected virtual void InitContent()
	{
	}

	protected virtual void CleanContent()
	{
	}

	protected virtual void InitUI()
	{
		// Needs sceneUIObjectPrefab; CleanUI destroys this instance.
		mUiRootTrans = TallenorGlobalDefs.AddChild(mMainController.SceneUIRootTrans.gameObject, sceneUIObjectPrefab).transform;
	}

	protected virtual void CleanUI()
	{
		Destroy(mUiRootTrans.gameObject);
		mUiRootTrans = null;
	}

	protected virtual void RecordInitSceneInfos()
	{
		mContentRootOriginRotation = mContentRootTrans.localRotation;
		mContentRootOriginScale = mContentRootTrans.localScale;
	}

	protected virtual void ResumeInitSceneInfos()
	{
		mContentRootTrans.localRotation = mContentRootOriginRotation;
		mContentRootTrans.localScale = mContentRootOriginScale;
		mContentRootTrans.position = mContentRootOriginPos;
	}

	protected virtual void ProcessWhenSceneInited()
	{
	}

	protected virtual void PlayStart()
	{
		mSceneStatus = SceneStatus.ScenePlay;
	}

	protected virtual void PlayUpdate()
	{
	}

	protected virtual void PlayEnd()
	{
		mSceneStatus = SceneStatus.SceneEnd;
	}

	protected virtual bool IsSceneReadyForExit
	{
		get
		{
			return true;
		}
	}

	#endregion

	#region Scene Events

	public virtual bool ProcessBackEvent()
	{
		return false;
	}

	public virtual void SwitchSceneSound(bool pEnabled)
	{
	}

	#endregion

	#region Background

	// The background (of sceneBackgroundObjectPrefab) covers the camera's view as seen from
	// mBackgroundDistance, then is scaled by pScale
	protected UITexture GenerateBackgroundUiTexture(Vector3 pScale, int pDepth, GameObject pPrefab, string pTextureResourceName)
	{
		UITexture bgTexture = TallenorGlobalDefs.AddChild(mBackgroundRootTrans.gameObject, sceneBackgroundObjectPrefab).GetComponent<UITexture>();
		bgTexture.mainTexture = TallenorPlatformSpecialSettings.LoadResourceMatchDevice<Texture>(pTextureResourceName);
		bgTexture.depth = pDepth;

		Transform bgTrans = bgTexture.transform;
		bgTrans.localScale = Vector3.one;
		TallenorGlobalDefs.NormalizeUITextureUVRect(bgTexture, true);

		// E.g. a texture placed twice as far from the camera as the root was at init gets ratio 2,
		// so 512 by 256 becomes 1024 by 512 and keeps the same share of the view. Each side stays
		// at least 2.
		float ratio = Vector3.Distance(mMainCamera.transform.position, bgTrans.position) / mBackgroundDistance;
		bgTexture.width = Mathf.Max(2, Mathf.RoundToInt(bgTexture.width * ratio));
		bgTexture.height = Mathf.Max(2, Mathf.RoundToInt(bgTexture.height * ratio));

		// pScale is applied after sizing, so it scales the view-filling size.
		bgTrans.localScale = pScale;
		TallenorGlobalDefs.NormalizeUITextureUVRect(bgTexture);

		return bgTexture;
	}

	#endregion

	#region Gestures

	protected virtual void InitSceneGestureTypes()
	{
		mValidGestureTypes = TallenorGestureType.None;
	}

	protected virtual void InitSceneGestureMaps()
	{
		mInferiorityGestureMaps = new Dictionary<TallenorGestureType, TallenorGestureType[]>();
	}

	protected virtual bool AllowSceneTouch
	{
		get
		{
			return true;
		}
	}

	// A continuous gesture is active from its Started to its Ended phase, a tap or swipe in its frame only
	protected bool IsGestureActive(TallenorGestureType pGestureType)
	{
		if ((mContinuousGesturesInProgress & pGestureType) != 0)
		{
			return true;
		}
		return (mMomentGesturesFrame == Time.frameCount && (mMomentGestures & pGestureType) != 0);
	}

	protected virtual bool ProcessSceneTapAfterBase(TapGesture pTapGesture)
	{
		return false;
	}

	protected virtual bool ProcessSceneDragAfterBase(DragGesture pDragGesture)
	{
		return false;
	}

	protected virtual bool ProcessSceneTwoFingerDragAfterBase(DragGesture pDragGesture)
	{
		return false;
	}

	protected virtual bool ProcessScenePinchAfterBase(PinchGesture pPinchGesture)
	{
		return false;
	}

	protected virtual bool ProcessSceneSwipeAfterBase(SwipeGesture pSwipeGesture)
	{
		return false;
	}

	private void AddGestureHandlers()
	{
		if (mGestureHandlersAdded)
		{
			return;
		}
		mGestureHandlersAdded = true;

		mMainController.GestureTapRecognizer.OnGesture += OnTapGesture;
		mMainController.GestureDragRecognizer.OnGesture += OnDragGesture;
		mMainController.GestureTwoFingerDragRecognizer.OnGesture += OnTwoFingerDragGesture;
		mMainController.GesturePinchRecognizer.OnGesture += OnPinchGesture;
		mMainController.GestureSwipeRecognizer.OnGesture += OnSwipeGesture;
	}

	private void RemoveGestureHandlers()
	{
		if (!mGestureHandlersAdded)
		{
			return;
		}
		mGestureHandlersAdded = false;

		mMainController.GestureTapRecognizer.OnGesture -= OnTapGesture;
		mMainController.GestureDragRecognizer.OnGesture -= OnDragGesture;
		mMainController.GestureTwoFingerDragRecognizer.OnGesture -= OnTwoFingerDragGesture;
		mMainController.GesturePinchRecognizer.OnGesture -= OnPinchGesture;
		mMainController.GestureSwipeRecognizer.OnGesture -= OnSwipeGesture;

		mContinuousGesturesInProgress = TallenorGestureType.None;
		mMomentGestures = TallenorGestureType.None;
	}

	private void OnTapGesture(TapGesture pGesture)
	{
		ProcessMomentGesture(TallenorGestureType.Tap, () => ProcessSceneTapAfterBase(pGesture));
	}

	private void OnSwipeGesture(SwipeGesture pGesture)
	{
		ProcessMomentGesture(TallenorGestureType.Swipe, () => ProcessSceneSwipeAfterBase(pGesture));
	}

	private void OnDragGesture(DragGesture pGesture)
	{
		ProcessContinuousGesture(TallenorGestureType.Drag, pGesture.Phase, () => ProcessSceneDragAfterBase(pGesture));
	}

	private void OnTwoFingerDragGesture(DragGesture pGesture)
	{
		ProcessContinuousGesture(TallenorGestureType.TwoFingerDrag, pGesture.Phase, () => ProcessSceneTwoFingerDragAfterBase(pGesture));
	}

	private void OnPinchGesture(PinchGesture pGesture)
	{
		ProcessContinuousGesture(TallenorGestureType.Pinch, pGesture.Phase, () => ProcessScenePinchAfterBase(pGesture));
	}

	private void ProcessMomentGesture(TallenorGestureType pGestureType, Action pProcess)
	{
		// The first tap or swipe of a new frame drops the previous frame's set, so a moment
		// gesture suppresses others only within its own frame.
		if (mMomentGesturesFrame != Time.frameCount)
		{
			mMomentGesturesFrame = Time.frameCount;
			mMomentGestures = TallenorGestureType.None;
		}
		mMomentGestures |= pGestureType;

		if (CanProcessGesture(pGestureType))
		{
			pProcess();
		}
	}

	private void ProcessContinuousGesture(TallenorGestureType pGestureType, ContinuousGesturePhase pPhase, Action pProcess)
	{
		if (pPhase == ContinuousGesturePhase.Started || pPhase == ContinuousGesturePhase.Updated)
		{
			// Set before processing, so a gesture is active while its own Started handler runs and
			// can suppress others from that frame on.
			mContinuousGesturesInProgress |= pGestureType;
		}

		if (CanProcessGesture(pGestureType))
		{
			pProcess();
		}

		// Cleared only after processing, so the Ended handler still sees its own gesture as
		// active.
		if (pPhase == ContinuousGesturePhase.Ended)
		{
			mContinuousGesturesInProgress &= ~pGestureType;
		}
	}

	private bool CanProcessGesture(TallenorGestureType pGestureType)
	{
		// Outside ScenePlay, while touch is disallowed, or for a type missing from
		// mValidGestureTypes, nothing reaches the subclass.
		if (mSceneStatus != SceneStatus.ScenePlay || !AllowSceneTouch)
		{
			return false;
		}
		if ((mValidGestureTypes & pGestureType) == 0)
		{
			return false;
		}

		// E.g. with the map {Pinch: [Drag]}, drag events are dropped while a pinch is active; a
		// key never blocks itself.
		foreach (KeyValuePair<TallenorGestureType, TallenorGestureType[]> pair in mInferiorityGestureMaps)
		{
			if (pair.Key != pGestureType && IsGestureActive(pair.Key) && Array.IndexOf(pair.Value, pGestureType) >= 0)
			{
				return false;
			}
		}
		return true;
	}

	#endregion
}
