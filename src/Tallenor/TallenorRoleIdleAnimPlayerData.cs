/*
 * Configures an idle animation player: a basic clip, special clips, transition clips, a switch
 * chance and the rule for choosing the next special clip. NextSpecialAnimData chooses by
 * SwitchMode and records progress, HasRemainingSpecialAnimData and IsFinished read that progress,
 * and Reset starts it over.
 */
using UnityEngine;
using System.Collections.Generic;

public class TallenorRoleIdleAnimPlayerData
{
	public enum AnimSwitchMode
	{
		SpecialRandom = 0,
		SpecialRandomDifferently,
		SpecialRandomDifferentlyOnce,
		SpecialOneByOneOnce
	}
	
	// progress of the special clips, restarted by Reset
	private List<int> mPlayedSpecialIndexes = new List<int>();
	/// <summary>
	/// -1 means no special clip has played since construction or Reset.
	/// </summary>
	private int mLastSpecialIndex = -1;
	
	#region Init
	
	// pSwitchProbability: the chance that a special clip follows the basic one; negative never switches
	public TallenorRoleIdleAnimPlayerData(AnimSwitchMode pSwitchMode, float pSwitchProbability, TallenorRoleIdleAnimData pBasicAnimData, 
		List<TallenorRoleIdleAnimData> pSpecialAnimDatas, TallenorRoleIdleAnimData pBasicToSpecialAnimData, TallenorRoleIdleAnimData pSpecialToBasicAnimData)
	{
		SwitchMode = pSwitchMode;
		SwitchProbability = pSwitchProbability;
		BasicAnimData = pBasicAnimData;
		// A null list becomes an empty one, so the counts below stay valid.
		SpecialAnimDatas = (pSpecialAnimDatas != null) ? pSpecialAnimDatas : new List<TallenorRoleIdleAnimData>();
		BasicToSpecialAnimData = pBasicToSpecialAnimData;
		SpecialToBasicAnimData = pSpecialToBasicAnimData;
	}
	
	/// <summary>
	/// The special list is copied, so editing one instance's list leaves the other alone; the copy
	/// starts with fresh progress.
	/// </summary>
	public TallenorRoleIdleAnimPlayerData(TallenorRoleIdleAnimPlayerData pOther)
		: this(pOther.SwitchMode, pOther.SwitchProbability, pOther.BasicAnimData, 
			new List<TallenorRoleIdleAnimData>(pOther.SpecialAnimDatas), pOther.BasicToSpecialAnimData, pOther.SpecialToBasicAnimData)
	{
	}
	
	#endregion
	
	#region Properties
	
	public AnimSwitchMode SwitchMode { get; private set; }
	
	public float SwitchProbability { get; set; }
	
	public TallenorRoleIdleAnimData BasicAnimData { get; private set; }
	
	public TallenorRoleIdleAnimData BasicToSpecialAnimData { get; private set; }
	
	public TallenorRoleIdleAnimData SpecialToBasicAnimData { get; private set; }
	
	public List<TallenorRoleIdleAnimData> SpecialAnimDatas { get; private set; }
	
	// once modes play each special clip a single time until Reset
	private bool IsOnceMode
	{
		get
		{
			return SwitchMode == AnimSwitchMode.SpecialRandomDifferentlyOnce || SwitchMode == AnimSwitchMode.SpecialOneByOneOnce;
		}
	}
	
	public bool HasRemainingSpecialAnimData
	{
		get
		{
			if (IsOnceMode)
			{
				return mPlayedSpecialIndexes.Count < SpecialAnimDatas.Count;
			}
			
			return SpecialAnimDatas.Count > 0;
		}
	}
	
	// nothing more will play
	public bool IsFinished
	{
		get
		{
			if (HasRemainingSpecialAnimData)
			{
				return false;
			}
			
			// Example: a repeating mode with a basic clip and no special clips is not finished,
			// while once modes finish when every special clip has played.
			return IsOnceMode || BasicAnimData == null;
		}
	}
	
	#endregion
	
	#region Progress
	
	public void Reset()
	{
		mPlayedSpecialIndexes.Clear();
		mLastSpecialIndex = -1;
	}
	
	/// <summary>
	/// Needs a remaining special clip: with an empty list, or with all clips played in a once mode,
	/// the index reached is outside the list.
	/// </summary>
	public TallenorRoleIdleAnimData NextSpecialAnimData()
	{
		int lCount = SpecialAnimDatas.Count;
		int lIndex = 0;
		
		switch (SwitchMode)
		{
		case AnimSwitchMode.SpecialRandom:
			lIndex = Random.Range(0, lCount);
			break;
		case AnimSwitchMode.SpecialRandomDifferently:
			// Draws among lCount-1 indexes and shifts those at or past the last one up by one:
			// with last 2 of 4 it draws 0..2 and 2 becomes 3, giving 0, 1 or 3. The range check
			// also covers a list shrunk since.
			if (lCount > 1 && mLastSpecialIndex >= 0 && mLastSpecialIndex < lCount)
			{
				lIndex = Random.Range(0, lCount - 1);
				if (lIndex >= mLastSpecialIndex)
				{
					lIndex++;
				}
			}
			else
			{
				lIndex = Random.Range(0, lCount);
			}
			break;
		case AnimSwitchMode.SpecialRandomDifferentlyOnce:
			// lSkip picks the k-th unplayed index: with 4 clips and 1 played, lSkip is 0..2, and
			// lSkip 1 passes index 0, skips the played index 1 and stops at 2.
			int lSkip = Random.Range(0, lCount - mPlayedSpecialIndexes.Count);
			for (lIndex = 0; lIndex < lCount; lIndex++)
			{
				if (mPlayedSpecialIndexes.Contains(lIndex))
				{
					continue;
				}
				
				if (lSkip == 0)
				{
					break;
				}
				lSkip--;
			}
			break;
		case AnimSwitchMode.SpecialOneByOneOnce:
			// Plays in list order, since the number already played is the next index.
			lIndex = mPlayedSpecialIndexes.Count;
			break;
		}
		
		if (IsOnceMode)
		{
			mPlayedSpecialIndexes.Add(lIndex);
		}
		mLastSpecialIndex = lIndex;
		
		return SpecialAnimDatas[lIndex];
	}
	
	#endregion
}
