using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Tallenor/Role/Idle Animation Player")]
public class TallenorRoleIdleAnimationPlayer : MonoBehaviour
{
	private TallenorRoleIdleAnimPlayerData mData = null;
	
	// datas waiting for the current one to reach a basic loop point or to finish
	private Queue<TallenorRoleIdleAnimPlayerData> mPendingDatas = new Queue<TallenorRoleIdleAnimPlayerData>();
	
	// idle items of the current step, e.g. basic to special, special, special to basic
	private Queue<TallenorRoleIdleAnimData> mStepAnimDatas = new Queue<TallenorRoleIdleAnimData>();
	
	private TallenorRoleIdleAnimData mCurrAnimData = null;
	private int mCurrAnimNameIndex = 0;
	private string mCurrClipName = null;
	private AudioClip mCurrLoopedAudioClip = null;
	
	private bool mLastStepEndedOnSpecial = false;
	private bool mIsStopped = false;
	
	#region Properties
	
	public bool AnimationIsPlaying
	{
		get
		{
			if (string.IsNullOrEmpty(mCurrClipName))
			{
				return false;
			}
			
			Animation lAnimation = animation;
			return lAnimation != null && lAnimation.IsPlaying(mCurrClipName);
		}
	}
	
	/// <summary>
	/// True while something is left to play: the current clip, queued clips or datas, or a data
	/// that has not finished (see TallenorRoleIdleAnimPlayerData.IsFinished).
	/// </summary>
	public bool CanPlayAnimation
	{
		get
		{
			if (mData == null)
			{
				return false;
			}
			
			if (AnimationIsPlaying || mStepAnimDatas.Count > 0 || mPendingDatas.Count > 0)
			{
				return true;
			}
			
			if (mCurrAnimData != null && mCurrAnimNameIndex + 1 < mCurrAnimData.AnimNames.Length)
			{
				return true;
			}
			
			return !mData.IsFinished;
		}
	}
	
	#endregion
	
	#region MonoBehaviour
	
	void Update()
	{
		if (mIsStopped || mData == null)
		{
			return;
		}
		
		if (AnimationIsPlaying)
		{
			return;
		}
		
		PlayNextClip();
	}
	
	#endregion
	
	#region Control
	
	/// <summary>
	/// pImmediately stops the current clip and starts pData now; otherwise pData waits until the
	/// current data reaches its basic clip again or has finished. pReset restarts pData's special
	/// clip progress.
	/// </summary>
	public void UpdateAnimationDatas(TallenorRoleIdleAnimPlayerData pData, bool pImmediately = true, bool pReset = true)
	{
		if (pData == null)
		{
			return;
		}
		
		if (pReset)
		{
			pData.Reset();
		}
		
		mIsStopped = false;
		
		if (pImmediately || mData == null)
		{
			StopCurrentClip();
			mPendingDatas.Clear();
			StartData(pData, false);
			PlayNextClip();
		}
		else
		{
			mPendingDatas.Enqueue(pData);
		}
	}
	
	/// <summary>
	/// Leaves the current clip now for a special clip of the current data when pToSpecial (and one is
	/// left), else for its basic clip. Also resumes a stopped player.
	/// </summary>
	public void SwitchAnimation(bool pToSpecial)
	{
		mIsStopped = false;
		
		if (mData == null)
		{
			return;
		}
		
		StopCurrentClip();
		mStepAnimDatas.Clear();
		
		if (pToSpecial && mData.HasRemainingSpecialAnimData)
		{
			QueueSpecialStep();
		}
		else if (mData.BasicAnimData != null && !mData.IsFinished)
		{
			QueueBasicStep();
		}
		
		PlayNextClip();
	}
	
	public void StopAnimation()
	{
		StopCurrentClip();
		mStepAnimDatas.Clear();
		mPendingDatas.Clear();
		mIsStopped = true;
	}
	
	#endregion
	
	#region Steps
	
	private void StartData(TallenorRoleIdleAnimPlayerData pData, bool pAfterSpecial)
	{
		mData = pData;
		mStepAnimDatas.Clear();
		
		if (mData.BasicAnimData != null)
		{
			// coming back from a special clip of another data, the new data's way back is played first
			if (pAfterSpecial && mData.SpecialToBasicAnimData != null)
			{
				mStepAnimDatas.Enqueue(mData.SpecialToBasicAnimData);
			}
			QueueBasicStep();
		}
		else
		{
			QueueSpecialStep();
		}
	}
	
	private void QueueBasicStep()
	{
		mStepAnimDatas.Enqueue(mData.BasicAnimData);
		mLastStepEndedOnSpecial = false;
	}
	
	private void QueueSpecialStep()
	{
		TallenorRoleIdleAnimData lSpecialData = mData.NextSpecialAnimData();
		if (lSpecialData == null)
		{
			return;
		}
		
		if (mData.BasicToSpecialAnimData != null)
		{
			mStepAnimDatas.Enqueue(mData.BasicToSpecialAnimData);
		}
		mStepAnimDatas.Enqueue(lSpecialData);
		if (mData.SpecialToBasicAnimData != null)
		{
			mStepAnimDatas.Enqueue(mData.SpecialToBasicAnimData);
		}
		
		mLastStepEndedOnSpecial = (mData.SpecialToBasicAnimData == null);
	}
	
	private void QueueNextStep()
	{
		bool lToSpecial = false;
		if (mData.HasRemainingSpecialAnimData)
		{
			if (mData.BasicAnimData == null)
			{
				lToSpecial = true;
			}
			else if (mData.SwitchProbability >= 0.0f)
			{
				lToSpecial = mData.SwitchProbability >= 1.0f || Random.value < mData.SwitchProbability;
			}
		}
		
		if (lToSpecial)
		{
			QueueSpecialStep();
			return;
		}
		
		if (mPendingDatas.Count > 0)
		{
			StartData(mPendingDatas.Dequeue(), mLastStepEndedOnSpecial);
			return;
		}
		
		if (!mData.IsFinished)
		{
			QueueBasicStep();
		}
	}
	
	private void PlayNextClip()
	{
		// the follow clips of the current idle item
		if (mCurrAnimData != null && mCurrAnimNameIndex + 1 < mCurrAnimData.AnimNames.Length)
		{
			mCurrAnimNameIndex++;
			PlayClip(mCurrAnimData.AnimNames[mCurrAnimNameIndex]);
			return;
		}
		
		StopLoopedAudio();
		mCurrAnimData = null;
		
		if (mStepAnimDatas.Count == 0)
		{
			QueueNextStep();
		}
		
		if (mStepAnimDatas.Count == 0)
		{
			mCurrClipName = null;
			return;
		}
		
		mCurrAnimData = mStepAnimDatas.Dequeue();
		mCurrAnimNameIndex = 0;
		PlayClip(mCurrAnimData.AnimNames[0]);
		PlayAudio(mCurrAnimData.AudioData);
	}
	
	#endregion
	
	#region Clips and audio
	
	private void PlayClip(string pClipName)
	{
		mCurrClipName = pClipName;
		
		Animation lAnimation = animation;
		if (lAnimation == null || string.IsNullOrEmpty(pClipName))
		{
			return;
		}
		
		lAnimation.Play(pClipName);
	}
	
	private void StopCurrentClip()
	{
		if (!string.IsNullOrEmpty(mCurrClipName))
		{
			Animation lAnimation = animation;
			if (lAnimation != null)
			{
				lAnimation.Stop(mCurrClipName);
			}
		}
		
		StopLoopedAudio();
		mCurrClipName = null;
		mCurrAnimData = null;
	}
	
	private void PlayAudio(TallenorRoleIdleAnimAudioData pAudioData)
	{
		if (pAudioData == null || string.IsNullOrEmpty(pAudioData.AudioResName) || !TallenorGlobalDefs.Settings_MusicIsOn)
		{
			return;
		}
		
		AudioClip lClip = Resources.Load(pAudioData.AudioResName, typeof(AudioClip)) as AudioClip;
		if (lClip == null)
		{
			return;
		}
		
		AudioSource lSource = audio;
		if (lSource == null)
		{
			lSource = gameObject.AddComponent<AudioSource>();
		}
		
		if (pAudioData.IsLooped)
		{
			lSource.clip = lClip;
			lSource.loop = true;
			lSource.Play();
			mCurrLoopedAudioClip = lClip;
		}
		else
		{
			// a one shot leaves the source's own clip to whoever set it
			lSource.PlayOneShot(lClip);
		}
	}
	
	private void StopLoopedAudio()
	{
		if (mCurrLoopedAudioClip == null)
		{
			return;
		}
		
		AudioSource lSource = audio;
		if (lSource != null && lSource.clip == mCurrLoopedAudioClip)
		{
			lSource.Stop();
			lSource.loop = false;
			lSource.clip = null;
		}
		mCurrLoopedAudioClip = null;
	}
	
	#endregion
}
