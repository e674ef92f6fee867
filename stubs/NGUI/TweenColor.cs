// Stand-in for the UI library's colour tween (TweenColor): moves its widget's colour between from and to.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	private UIWidget mWidget;

	protected override void OnUpdate(float pFactor)
	{
		if (mWidget == null) mWidget = GetComponent<UIWidget>();
		if (mWidget != null) mWidget.color = Color.Lerp(from, to, pFactor);
	}
}
