/*
 * Contract a scene controller fulfils for a scene manager: callbacks around entering and exiting,
 * the gesture recognizers it exposes, its camera and root transforms, readiness flags and a music
 * switch.
 */
using UnityEngine;

public interface ITallenorSceneManagerController
{
	#region Scene Transition Methods

	/// <summary>
	/// Each callback receives the manager that is making the transition.
	/// </summary>
	void OnSceneWillEnter(TallenorSceneManagerBase pSceneManager);
	void OnSceneDidEnter(TallenorSceneManagerBase pSceneManager);
	void OnSceneWillExit(TallenorSceneManagerBase pSceneManager);
	void OnSceneDidExit(TallenorSceneManagerBase pSceneManager);

	#endregion

	#region Gesture Recognizers

	TapRecognizer GestureTapRecognizer { get; }
	DragRecognizer GestureDragRecognizer { get; }
	DragRecognizer GestureTwoFingerDragRecognizer { get; }
	PinchRecognizer GesturePinchRecognizer { get; }
	SwipeRecognizer GestureSwipeRecognizer { get; }

	#endregion

	#region Scene Objects

	Camera SceneMainCamera { get; }
	Transform SceneContentRootTrans { get; }
	Transform SceneBackgroundRootTrans { get; }
	Transform SceneUIRootTrans { get; }

	#endregion

	#region Readiness

	bool IsReadyForSceneInit { get; }
	bool IsReadyForScenePlay { get; }
	bool IsReadyForSceneExit { get; }

	#endregion

	/// <summary>
	/// Read and written by the caller, so the controller decides how to store the setting.
	/// </summary>
	bool MusicIsOn { get; set; }
}
