using UnityEngine;
using System.Collections;

/// <summary>
/// Shows and hides a UI object with a transition: the custom coroutine functions when set, else
/// the object's "appear" / "disappear" animation clips, else a short scaling. A hidden object stays
/// active with its transform scaled to zero, so its widgets are out of view.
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
	
	private const string APPEAR_CLIP_NAME = "appear";
	private const string DISAPPEAR_CLIP_NAME = "disappear";
	private const float DEFAULT_TRANSITION_DURATION = 0.3f;
	
	public System.Action<TallenorUITransitionPlayer> onUIAppeared;
	public System.Action<TallenorUITransitionPlayer> onUIDisappeared;
	
	// (normalized start time, end action): the coroutine calls the end action when it is done.
	public System.Func<float, System.Action, IEnumerator> appearCoroutneFunc;
	public System.Func<float, System.Action, IEnumerator> disappearCoroutneFunc;
	
	// Cleared for an object that is showed from the start.
	public bool hideOnAwake = true;
	
	private bool mIsInited;
	private TransitionStatus mStatus = TransitionStatus.Hided;
	// 0 when hidden, 1 when showed
	private float mProgress;
	private Vector3 mShowedScale = Vector3.one;
	private int mTransitionId;
	
	#region MonoBehaviour
	
	private void Awake()
	{
		InitStatus();
	}
	
	#endregion
	
	public bool IsShowed {
		get {
			InitStatus();
			return mStatus == TransitionStatus.Showed;
		}
	}
	
	public bool IsHided {
		get {
			InitStatus();
			return mStatus == TransitionStatus.Hided;
		}
	}
	
	public void Appear()
	{
		InitStatus();
		
		if (!gameObject.activeSelf) {
			gameObject.SetActive(true);
		}
		
		if (mStatus == TransitionStatus.Showed) {
			if (onUIAppeared != null)
				onUIAppeared(this);
			return;
		}
		
		PlayTransition(true);
	}
	
	public void Disappear()
	{
		InitStatus();
		
		if (mStatus == TransitionStatus.Hided) {
			if (onUIDisappeared != null)
				onUIDisappeared(this);
			return;
		}
		
		PlayTransition(false);
	}
	
	private void InitStatus()
	{
		if (mIsInited)
			return;
		mIsInited = true;
		
		mShowedScale = transform.localScale;
		if (hideOnAwake || !gameObject.activeInHierarchy) {
			mStatus = TransitionStatus.Hided;
			mProgress = 0.0f;
			transform.localScale = Vector3.zero;
		} else {
			mStatus = TransitionStatus.Showed;
			mProgress = 1.0f;
		}
	}
	
	private void PlayTransition(bool pIsAppear)
	{
		// A transition started over a running one goes on from where that one was.
		float startTime = pIsAppear ? mProgress : 1.0f - mProgress;
		int transitionId = ++mTransitionId;
		
		StopAllCoroutines();
		mStatus = pIsAppear ? TransitionStatus.Appearing : TransitionStatus.Disappearing;
		
		System.Action endAction = () => FinishTransition(transitionId, pIsAppear);
		
		if (!gameObject.activeInHierarchy) {
			endAction();
			return;
		}
		
		System.Func<float, System.Action, IEnumerator> coroutineFunc = pIsAppear ? appearCoroutneFunc : disappearCoroutneFunc;
		if (coroutineFunc != null) {
			if (pIsAppear) {
				transform.localScale = mShowedScale;
			}
			StartCoroutine(coroutineFunc(startTime, endAction));
		} else {
			StartCoroutine(DefaultTransition(pIsAppear, startTime, endAction));
		}
	}
	
	private IEnumerator DefaultTransition(bool pIsAppear, float pStartTime, System.Action pEndAction)
	{
		string clipName = pIsAppear ? APPEAR_CLIP_NAME : DISAPPEAR_CLIP_NAME;
		Animation anim = GetComponent<Animation>();
		AnimationClip clip = anim != null ? anim.GetClip(clipName) : null;
		
		float duration = DEFAULT_TRANSITION_DURATION;
		if (clip != null) {
			duration = clip.length;
			if (pIsAppear) {
				transform.localScale = mShowedScale;
			}
			anim.Play(clipName);
		}
		
		float time = pStartTime * duration;
		while (time < duration) {
			time += Time.deltaTime;
			float normalizedTime = Mathf.Clamp01(time / duration);
			mProgress = pIsAppear ? normalizedTime : 1.0f - normalizedTime;
			if (clip == null) {
				transform.localScale = mShowedScale * mProgress;
			}
			yield return null;
		}
		
		pEndAction();
	}
	
	private void FinishTransition(int pTransitionId, bool pIsAppear)
	{
		// an end action of a replaced transition is ignored
		if (pTransitionId != mTransitionId)
			return;
		
		if (pIsAppear) {
			mStatus = TransitionStatus.Showed;
			mProgress = 1.0f;
			transform.localScale = mShowedScale;
			if (onUIAppeared != null)
				onUIAppeared(this);
		} else {
			mStatus = TransitionStatus.Hided;
			mProgress = 0.0f;
			transform.localScale = Vector3.zero;
			if (onUIDisappeared != null)
				onUIDisappeared(this);
		}
	}
}
