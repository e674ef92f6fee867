using UnityEngine;
using System.Collections;

public class TallenorRoleIdleAnimAudioData
{
	public TallenorRoleIdleAnimAudioData(string pAudioResName, bool pIsLooped)
	{
		AudioResName = pAudioResName;
		IsLooped = pIsLooped;
	}
	
	public string AudioResName { get; private set; }
	
	public bool IsLooped { get; private set; }
}
