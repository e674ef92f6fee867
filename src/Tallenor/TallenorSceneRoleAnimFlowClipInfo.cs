using UnityEngine;
using System.Collections;

/// <summary>
/// One clip of a flow: pRoleClipInfos[i] is played by the flow's role i while the camera moves along
/// pCameraFollowInfos one after another. The clip is played a random number of times between
/// pRepeatTimesMin and pRepeatTimesMax (both included).
/// </summary>
public class TallenorSceneRoleAnimFlowClipInfo
{
	public TallenorSceneRoleAnimFlowClipInfo(TallenorSceneRoleAnimClipInfo[] pRoleClipInfos, TallenorSceneRoleAnimFlowFollowInfoBase[] pCameraFollowInfos, int pRepeatTimesMin, int pRepeatTimesMax)
	{
		RoleClipInfos = (pRoleClipInfos != null) ? pRoleClipInfos : new TallenorSceneRoleAnimClipInfo[0];
		CameraFollowInfos = (pCameraFollowInfos != null) ? pCameraFollowInfos : new TallenorSceneRoleAnimFlowFollowInfoBase[0];
		RepeatTimesMin = Mathf.Max(1, pRepeatTimesMin);
		RepeatTimesMax = Mathf.Max(RepeatTimesMin, pRepeatTimesMax);
	}
	
	public TallenorSceneRoleAnimClipInfo[] RoleClipInfos { get; private set; }
	
	public TallenorSceneRoleAnimFlowFollowInfoBase[] CameraFollowInfos { get; private set; }
	
	public int RepeatTimesMin { get; private set; }
	
	public int RepeatTimesMax { get; private set; }
}
