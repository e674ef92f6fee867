// Stand-in for the platform plugins' native callbacks: delivers the plugins' answers on the frame after the call.
using UnityEngine;
using System.Collections.Generic;

internal class PluginFrameHook : MonoBehaviour
{
	private static PluginFrameHook mSharedHook;
	
	// answers with the frame they were queued in
	private List<KeyValuePair<int, System.Action>> mAnswers = new List<KeyValuePair<int, System.Action>>();
	
	// The hook lives as long as the engine world: after EngineHost.Reset it is gone, with its answers, and a new one is made.
	public static PluginFrameHook SharedHook
	{
		get
		{
			if (mSharedHook == null)
			{
				GameObject _tGameObject = new GameObject("Plugin Callbacks");
				DontDestroyOnLoad(_tGameObject);
				mSharedHook = _tGameObject.AddComponent<PluginFrameHook>();
			}
			
			return mSharedHook;
		}
	}
	
	public static void AnswerNextFrame(System.Action pAnswer)
	{
		SharedHook.mAnswers.Add(new KeyValuePair<int, System.Action>(Time.frameCount, pAnswer));
	}
	
	private void Update()
	{
		List<KeyValuePair<int, System.Action>> _tDueAnswers = mAnswers.FindAll(pAnswer => pAnswer.Key < Time.frameCount);
		mAnswers.RemoveAll(pAnswer => pAnswer.Key < Time.frameCount);
		foreach (KeyValuePair<int, System.Action> _tAnswer in _tDueAnswers)
		{
			_tAnswer.Value();
		}
	}
}
