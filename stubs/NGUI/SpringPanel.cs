// Stand-in for the UI library's panel spring (SpringPanel): eases a panel to a local position, then reports.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	private UIPanel mPanel;

	public static SpringPanel Begin(GameObject pGo, Vector3 pPos, float pStrength)
	{
		SpringPanel sp = pGo.GetComponent<SpringPanel>();
		if (sp == null) sp = pGo.AddComponent<SpringPanel>();
		sp.target = pPos;
		sp.strength = pStrength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Transform trans = transform;
		Vector3 before = trans.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
		bool arrived = (after - target).sqrMagnitude < 0.01f;
		if (arrived) after = target;
		trans.localPosition = after;

		// The clip region stays in place while the panel moves.
		if (mPanel == null) mPanel = GetComponent<UIPanel>();
		if (mPanel != null)
		{
			Vector2 offset = mPanel.clipOffset;
			offset.x -= after.x - before.x;
			offset.y -= after.y - before.y;
			mPanel.clipOffset = offset;
		}

		if (arrived)
		{
			enabled = false;
			if (onFinished != null) onFinished();
		}
	}
}
