using UnityEngine;
using System.Collections;

/// <summary>
/// Shows and hides a UI object with a transition: the custom coroutine functions when set, else a
/// short scaling. A hidden object stays active with its transform scaled to zero, so its widgets
/// are out of view.
/// </summary>
[AddComponentMenu("Tallenor/UI/Transition Player")]
public class TallenorUITransitionPlayer : MonoBehaviour
{
	private enum TransitionStatus
	{
		Hided = 0,
		Appearing,
		Showed,
		Disappearing,
	}
	
	private const float TRANSITION_DURATION = 0.3f;
	
	public System.Action<TallenorUITransitionPlayer> onUIAppeared;
	public System.Action<TallenorUITransitionPlayer> onUIDisappeared;
	
	// (normalized start time, end action): the coroutine calls the end action when it is done
	public System.Func<float, System.Action, IEnumerator> appearCoroutneFunc;
	public System.Func<float, System.Action, IEnumerator> disappearCoroutneFunc;
	
	private bool mIsInited;
	private TransitionStatus mStatus = TransitionStatus.Hided;
	// 0 when hidden, 1 when showed
	private float mProgress;
	private Vector3 mShowedScale;
	
	#region MonoBehaviour
	
	void Awake()
	{
		InitStatus();
	}
	
	#endregion
	
	public bool IsShowed
	{
		get
		{
			InitStatus();
			return mStatus == TransitionStatus.Showed;
		}
	}
	
	public bool IsHided
	{
		get
		{
			InitStatus();
			return mStatus == TransitionStatus.Hided;
		}
	}
	
	public void Appear()
	{
		InitStatus();
		PlayTransition(true);
	}
	
	public void Disappear()
	{
		InitStatus();
		
		if (mStatus == TransitionStatus.Hided)
		{
			if (onUIDisappeared != null)
				onUIDisappeared(this);
			return;
		}
		
		PlayTransition(false);
	}
	
	// players start hidden
	private void InitStatus()
	{
		if (mIsInited)
			return;
		mIsInited = true;
		
		mShowedScale = transform.localScale;
		transform.localScale = Vector3.zero;
	}
	
	private void PlayTransition(bool pIsAppear)
	{
		// the built-in scaling started over a running one goes on from where that one was
		float startTime = pIsAppear ? mProgress : 1.0f - mProgress;
		
		StopAllCoroutines();
		mStatus = pIsAppear ? TransitionStatus.Appearing : TransitionStatus.Disappearing;
		
		System.Action endAction = () => FinishTransition(pIsAppear);
		System.Func<float, System.Action, IEnumerator> coroutineFunc = pIsAppear ? appearCoroutneFunc : disappearCoroutneFunc;
		if (coroutineFunc != null)
		{
			if (pIsAppear)
				transform.localScale = mShowedScale;
			StartCoroutine(coroutineFunc(startTime, endAction));
		}
		else
		{
			StartCoroutine(ScaleTransition(pIsAppear, startTime, endAction));
		}
	}
	
	private IEnumerator ScaleTransition(bool pIsAppear, float pStartTime, System.Action pEndAction)
	{
		float time = pStartTime * TRANSITION_DURATION;
		while (time < TRANSITION_DURATION)
		{
			time += Time.deltaTime;
			float normalizedTime = Mathf.Clamp01(time / TRANSITION_DURATION);
			mProgress = pIsAppear ? normalizedTime : 1.0f - normalizedTime;
			transform.localScale = mShowedScale * mProgress;
			yield return null;
		}
		
		pEndAction();
	}
	
	private void FinishTransition(bool pIsAppear)
	{
		mStatus = pIsAppear ? TransitionStatus.Showed : TransitionStatus.Hided;
		mProgress = pIsAppear ? 1.0f : 0.0f;
		transform.localScale = pIsAppear ? mShowedScale : Vector3.zero;
		
		if (pIsAppear && onUIAppeared != null)
			onUIAppeared(this);
		else if (!pIsAppear && onUIDisappeared != null)
			onUIDisappeared(this);
	}
}
