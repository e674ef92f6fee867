/*
 * Plays a role's idle animation as a chain of steps: a basic clip, or a special clip wrapped in
 * its optional basic-to-special and special-to-basic transitions. Update starts the next queued
 * clip whenever the current one has stopped. When the step queue is empty, PlayNextClip refills it
 * through QueueNextStep. That method picks a special step by SwitchProbability, otherwise hands
 * over to the next pending data, otherwise repeats the basic clip unless the data is finished.
 * Because a pending data is taken only when the step queue is empty, a deferred data waits for the
 * step in progress to play out.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Tallenor/Role/Idle Animation Player")]
public class TallenorRoleIdleAnimationPlayer : MonoBehaviour
{
	private TallenorRoleIdleAnimPlayerData mData = null;
	
	// datas waiting for the current one to reach its basic clip again or to finish
	private Queue<TallenorRoleIdleAnimPlayerData> mPendingDatas = new Queue<TallenorRoleIdleAnimPlayerData>();
	
	// idle items of the current step, e.g. basic to special, special, special to basic
	private Queue<TallenorRoleIdleAnimData> mStepAnimDatas = new Queue<TallenorRoleIdleAnimData>();
	
	/// <summary>
	/// Null means nothing was started or the clip was stopped; AnimationIsPlaying tests this before
	/// asking Animation.
	/// </summary>
	private string mCurrClipName = null;
	/// <summary>
	/// True when the last queued special step has no special-to-basic clip, so the role is left in
	/// a special pose; a pending data started next then plays its own special-to-basic clip first.
	/// </summary>
	private bool mLastStepEndedOnSpecial = false;
	private bool mIsStopped = false;
	
	#region Properties
	
	public bool AnimationIsPlaying
	{
		get
		{
			// Turns false on its own once Animation finishes the clip, which is what lets Update
			// move to the next one.
			return mCurrClipName != null && animation.IsPlaying(mCurrClipName);
		}
	}
	
	public bool CanPlayAnimation
	{
		get
		{
			// True while anything is left: a clip playing, a queued step, a pending data, or an
			// unfinished data that can still repeat its basic step.
			return AnimationIsPlaying || mStepAnimDatas.Count > 0 || mPendingDatas.Count > 0 || !mData.IsFinished;
		}
	}
	
	#endregion
	
	#region MonoBehaviour
	
	void Update()
	{
		// Polling each frame: nothing advances while stopped or before any data has been given.
		if (!mIsStopped && mData != null && !AnimationIsPlaying)
		{
			PlayNextClip();
		}
	}
	
	#endregion
	
	#region Control
	
	// pImmediately starts pData now; otherwise it waits until the current data reaches its basic clip or finishes
	public void UpdateAnimationDatas(TallenorRoleIdleAnimPlayerData pData, bool pImmediately = true, bool pReset = true)
	{
		if (pReset)
		{
			pData.Reset();
		}
		
		// Any new data lifts an earlier StopAnimation.
		mIsStopped = false;
		
		// With no current data there is nothing to wait for, so even a deferred request starts at
		// once.
		if (pImmediately || mData == null)
		{
			StopCurrentClip();
			mPendingDatas.Clear();
			// pAfterSpecial is false because the stopped clip is cut off and no way back is added.
			StartData(pData, false);
			PlayNextClip();
		}
		else
		{
			mPendingDatas.Enqueue(pData);
		}
	}
	
	// leaves the current clip for a special clip (when one is left) or the basic clip
	public void SwitchAnimation(bool pToSpecial)
	{
		mIsStopped = false;
		
		StopCurrentClip();
		mStepAnimDatas.Clear();
		
		// With no special left, or pToSpecial false, a basic step is queued; if there is no basic
		// clip or the data is finished, the queue stays empty and PlayNextClip falls back to
		// QueueNextStep.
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
		// mData is kept; UpdateAnimationDatas or SwitchAnimation clears this flag and resumes
		// playing.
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
		if (mData.BasicToSpecialAnimData != null)
		{
			mStepAnimDatas.Enqueue(mData.BasicToSpecialAnimData);
		}
		mStepAnimDatas.Enqueue(mData.NextSpecialAnimData());
		if (mData.SpecialToBasicAnimData != null)
		{
			mStepAnimDatas.Enqueue(mData.SpecialToBasicAnimData);
		}
		
		// E.g. basic-to-special and special with no way back queue [basic-to-special, special] and
		// set this to true.
		mLastStepEndedOnSpecial = (mData.SpecialToBasicAnimData == null);
	}
	
	private void QueueNextStep()
	{
		// A data without a basic clip keeps to specials while any remain. Otherwise a
		// SwitchProbability below 0 never switches and 1 or above always does. E.g. 0.3 switches
		// when Random.value falls under 0.3, about three steps in ten.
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
		}
		else if (mPendingDatas.Count > 0)
		{
			// The pending data starts here, between steps, and is told whether the role is left in
			// a special pose.
			StartData(mPendingDatas.Dequeue(), mLastStepEndedOnSpecial);
		}
		else if (!mData.IsFinished)
		{
			QueueBasicStep();
		}
	}
	
	private void PlayNextClip()
	{
		if (mStepAnimDatas.Count == 0)
		{
			QueueNextStep();
		}
		
		// Still empty after QueueNextStep means nothing is left; the name goes null so
		// AnimationIsPlaying stays false and Update retries every frame.
		if (mStepAnimDatas.Count == 0)
		{
			mCurrClipName = null;
			return;
		}
		
		TallenorRoleIdleAnimData lAnimData = mStepAnimDatas.Dequeue();
		mCurrClipName = lAnimData.AnimName;
		animation.Play(mCurrClipName);
		
		// The sound is loaded from Resources by name at each clip start and is played only while
		// the music setting is on.
		if (lAnimData.AudioData != null && TallenorGlobalDefs.Settings_MusicIsOn)
		{
			audio.PlayOneShot(Resources.Load(lAnimData.AudioData.AudioResName, typeof(AudioClip)) as AudioClip);
		}
	}
	
	private void StopCurrentClip()
	{
		if (mCurrClipName != null)
		{
			animation.Stop(mCurrClipName);
			mCurrClipName = null;
		}
	}
	
	#endregion
}
