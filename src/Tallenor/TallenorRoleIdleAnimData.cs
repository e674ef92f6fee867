/// <summary>
/// Pairs an idle animation clip's name with the audio data that goes with it; both are set once, at
/// construction.
/// </summary>
public class TallenorRoleIdleAnimData
{
	public TallenorRoleIdleAnimData(string pAnimName, TallenorRoleIdleAnimAudioData pAudioData, string[] pFollowAnimNames)
	{
		AnimName = pAnimName;
		AudioData = pAudioData;
	}
	
	public string AnimName { get; private set; }
	
	public TallenorRoleIdleAnimAudioData AudioData { get; private set; }
}
