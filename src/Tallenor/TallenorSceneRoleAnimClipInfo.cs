/// <summary>
/// What one role plays in a flow clip: its clips in order after pDelay seconds, and the points the
/// camera looks at meanwhile.
/// </summary>
public class TallenorSceneRoleAnimClipInfo
{
	public TallenorSceneRoleAnimClipInfo(string[] pAnimNames, TallenorSceneRoleAnimFlowFollowInfoBase pFocusInfo, float pDelay)
	{
		AnimNames = pAnimNames;
		FocusInfo = pFocusInfo;
		Delay = pDelay;
	}
	
	public string[] AnimNames { get; private set; }
	
	public TallenorSceneRoleAnimFlowFollowInfoBase FocusInfo { get; private set; }
	
	public float Delay { get; private set; }
}
