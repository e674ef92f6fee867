/// <summary>
/// Names the audio resource that goes with an idle clip; the name is fixed at construction.
/// </summary>
public class TallenorRoleIdleAnimAudioData
{
	public TallenorRoleIdleAnimAudioData(string pAudioResName, bool pIsLooped)
	{
		AudioResName = pAudioResName;
	}
	
	public string AudioResName { get; private set; }
}
