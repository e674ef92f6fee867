using UnityEngine;
using System.Collections;

public class TallenorRoleIdleAnimData
{
	private string[] mAnimNames;
	
	/// <summary>
	/// pFollowAnimNames are clips played right after pAnimName as part of the same idle item; null
	/// for none.
	/// </summary>
	public TallenorRoleIdleAnimData(string pAnimName, TallenorRoleIdleAnimAudioData pAudioData, string[] pFollowAnimNames)
	{
		AnimName = pAnimName;
		AudioData = pAudioData;
		
		int lFollowCount = (pFollowAnimNames != null) ? pFollowAnimNames.Length : 0;
		mAnimNames = new string[1 + lFollowCount];
		mAnimNames[0] = pAnimName;
		for (int i = 0; i < lFollowCount; i++)
		{
			mAnimNames[i + 1] = pFollowAnimNames[i];
		}
	}
	
	public string AnimName { get; private set; }
	
	public TallenorRoleIdleAnimAudioData AudioData { get; private set; }
	
	/// <summary>
	/// The clip names in playing order: the main clip, then the follow clips.
	/// </summary>
	public string[] AnimNames
	{
		get
		{
			return mAnimNames;
		}
	}
}
