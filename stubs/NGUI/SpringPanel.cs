// Stand-in for the UI library's panel spring (SpringPanel): eases a panel to a local position, then reports.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public OnFinished onFinished;

	private Vector3 mTarget;
	private float mStrength;

	public static SpringPanel Begin(GameObject pGo, Vector3 pPos, float pStrength)
	{
		SpringPanel sp = pGo.GetComponent<SpringPanel>();
		if (sp == null) sp = pGo.AddComponent<SpringPanel>();
		sp.mTarget = pPos;
		sp.mStrength = pStrength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		Transform trans = transform;
		Vector3 before = trans.localPosition;
		Vector3 after = Vector3.Lerp(before, mTarget, 1f - Mathf.Exp(-mStrength * Time.deltaTime));
		bool arrived = (after - mTarget).sqrMagnitude < 0.01f;
		if (arrived) after = mTarget;
		trans.localPosition = after;

		// The clip region stays in place while the panel moves.
		UIPanel panel = GetComponent<UIPanel>();
		Vector2 offset = panel.clipOffset;
		offset.x -= after.x - before.x;
		offset.y -= after.y - before.y;
		panel.clipOffset = offset;

		if (arrived)
		{
			enabled = false;
			onFinished();
		}
	}
}
