using UnityEngine;

/// <summary>
/// A line of world points that something follows over a flow clip, with its easing.
/// </summary>
public abstract class TallenorSceneRoleAnimFlowFollowInfoBase
{
	protected TallenorSceneRoleAnimFlowFollowInfoBase(iTween.EaseType pEaseType)
	{
		EaseType = pEaseType;
	}
	
	public iTween.EaseType EaseType { get; private set; }
	
	public abstract Vector3[] FollowPoints { get; }
}
