/*
 * Base class for scene interactions. TriggerInteraction runs the subclass's ProcessInteraction
 * coroutine inside LaunchInteraction, which tracks mIsProcessing and then reports to
 * onInteractionFinished whether the run was interrupted. Trigger-area enter and exit calls,
 * usually forwarded by a GameSceneContentInteractionArea, set mIsInTriggerArea, which
 * IsTriggerLocationReached reports in InArea mode.
 */
using UnityEngine;
using System.Collections;

public abstract class GameSceneContentInteraction : MonoBehaviour
{
	public Transform targetTrans;

	public Collider triggerArea;
	public GameSceneInteractTriggerType triggerType = GameSceneInteractTriggerType.InArea;
	public Vector3 triggerRelativePosition = Vector3.zero;
	private bool mIsInTriggerArea = false;
	/// <summary>
	/// Needs targetTrans and triggerArea assigned when the InArea flag is absent.
	/// </summary>
	public bool IsTriggerLocationReached
	{
		get
		{
			// InArea takes priority when both flags are set; the other case needs Vector3 equality
			// with the point, within the engine's tolerance.
			if ((triggerType & GameSceneInteractTriggerType.InArea) == GameSceneInteractTriggerType.InArea)
			{
				return mIsInTriggerArea;
			}
			else
			{
				return (targetTrans.position == triggerArea.transform.TransformPoint(triggerRelativePosition));
			}
		}
	}
	/// <summary>
	/// With the ReachLocation flag this is triggerRelativePosition converted to world space from
	/// triggerArea's local space; otherwise it is the area's own origin.
	/// </summary>
	public virtual Vector3 TargetTriggerPosition
	{
		get
		{
			if ((triggerType & GameSceneInteractTriggerType.ReachLocation) == GameSceneInteractTriggerType.ReachLocation)
			{
				return triggerArea.transform.TransformPoint(triggerRelativePosition);
			}
			else
			{
				return triggerArea.transform.position;
			}
		}
	}

	private bool mIsProcessing = false;

	protected bool mWantInterrupted = false;
	protected bool mIsInterrupted = false;

	/// <summary>
	/// The bool argument is mIsInterrupted as it stood when ProcessInteraction finished.
	/// </summary>
	public System.Action<GameSceneContentInteraction, bool> onInteractionFinished;

	public void TriggerInteraction()
	{
		StartCoroutine(LaunchInteraction());
	}
	public void InterruptInteraction()
	{
		// Only sets a request flag; subclasses must check mWantInterrupted and set mIsInterrupted
		// themselves.
		if (mIsProcessing && !mWantInterrupted && !mIsInterrupted)
		{
			mWantInterrupted = true;
		}
	}
	private IEnumerator LaunchInteraction()
	{
		// Resetting here means the reported flag covers only the current run.
		mIsInterrupted = false;
		mIsProcessing = true;
		// Waiting on the nested coroutine keeps mIsProcessing true, so InterruptInteraction is
		// accepted only for the whole subclass run.
		yield return StartCoroutine(ProcessInteraction());
		mIsProcessing = false;
		if (onInteractionFinished != null)
		{
			onInteractionFinished(this, mIsInterrupted);
		}
	}
	protected abstract IEnumerator ProcessInteraction();

	public virtual void OnTriggerAreaEnter()
	{
		mIsInTriggerArea = true;
	}
	public virtual void OnTriggerAreaExit()
	{
		mIsInTriggerArea = false;
	}
}
