/// <summary>
/// One clip of a flow: pRoleClipInfos[i] is played by the flow's role i while the camera moves along
/// pCameraFollowInfos one after another. Every clip of the game plays once.
/// </summary>
public class TallenorSceneRoleAnimFlowClipInfo
{
	public TallenorSceneRoleAnimFlowClipInfo(TallenorSceneRoleAnimClipInfo[] pRoleClipInfos, TallenorSceneRoleAnimFlowFollowInfoBase[] pCameraFollowInfos, int pRepeatTimesMin, int pRepeatTimesMax)
	{
		RoleClipInfos = pRoleClipInfos;
		CameraFollowInfos = pCameraFollowInfos;
	}
	
	public TallenorSceneRoleAnimClipInfo[] RoleClipInfos { get; private set; }
	
	public TallenorSceneRoleAnimFlowFollowInfoBase[] CameraFollowInfos { get; private set; }
}
