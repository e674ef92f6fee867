using UnityEngine;
using System.Collections;

/// <summary>
/// Follows the nodes of the iTweenPath named pPathName in the loaded level.
/// </summary>
public class TallenorSceneRoleAnimFlowFollowInfoByPath : TallenorSceneRoleAnimFlowFollowInfoBase
{
	public TallenorSceneRoleAnimFlowFollowInfoByPath(string pPathName, iTween.EaseType pEaseType)
		: base(pEaseType)
	{
		PathName = pPathName;
	}
	
	public string PathName { get; private set; }
	
	public override Vector3[] FollowPoints
	{
		get
		{
			if (string.IsNullOrEmpty(PathName))
			{
				return null;
			}
			
			return iTweenPath.GetPath(PathName);
		}
	}
}
