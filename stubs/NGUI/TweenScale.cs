// Stand-in for the UI library's scale tween (TweenScale): moves the local scale between from and to.
using UnityEngine;

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float pFactor)
	{
		transform.localScale = Vector3.Lerp(from, to, pFactor);
	}
}
