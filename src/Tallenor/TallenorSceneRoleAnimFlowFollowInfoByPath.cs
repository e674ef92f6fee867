using UnityEngine;

/// <summary>
/// Follows the nodes of the iTweenPath named pPathName in the loaded level.
/// </summary>
public class TallenorSceneRoleAnimFlowFollowInfoByPath : TallenorSceneRoleAnimFlowFollowInfoBase
{
	private string mPathName;
	
	public TallenorSceneRoleAnimFlowFollowInfoByPath(string pPathName, iTween.EaseType pEaseType)
		: base(pEaseType)
	{
		mPathName = pPathName;
	}
	
	public override Vector3[] FollowPoints
	{
		get
		{
			return iTweenPath.GetPath(mPathName);
		}
	}
}
