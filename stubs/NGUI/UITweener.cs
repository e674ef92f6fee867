// Stand-in for the UI library's tween base (UITweener): runs back and forth over its duration while enabled.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;

	// 0 to 1 goes forward, 1 to 2 comes back.
	private float mFactor = 0f;

	protected void Update()
	{
		mFactor = Mathf.Repeat(mFactor + ((duration > 0f) ? Time.deltaTime / duration : 1f), 2f);
		OnUpdate((mFactor > 1f) ? 2f - mFactor : mFactor);
	}

	protected abstract void OnUpdate(float pFactor);
}
