/*
 * Plays a scripted flow of clips. Each clip runs an animation sequence per role while the camera
 * moves along paths, looking at a focus object that moves along its own path. Update adds frame
 * time to mClipTime and starts each role's next animation once its start time is reached. It moves
 * to the next clip when the slowest role's sequence is done, and after the last clip FinishFlow
 * calls the end callback once. The per-role arrays are sized from the roles in AnimFlowPlay, so
 * every clip needs a role clip info for each role, in the same order.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("Tallenor/Scene/Role Animation Flow Controller")]
public class TallenorSceneRoleAnimationFlowController : MonoBehaviour
{
	private TallenorAnimationFlowRole[] mRoles = null;
	private Camera mCamera = null;
	private TallenorSceneRoleAnimFlowClipInfo[] mClipInfos = null;
	private System.Action mOnFlowEnd = null;
	private System.Action<bool> mOnClipChanged = null;
	
	private bool mIsPlaying = false;
	private bool mIsPaused = false;
	
	#region Clip progress
	
	/// <summary>
	/// -1 before the first clip; NextClip increments before use.
	/// </summary>
	private int mClipIndex = -1;
	private float mClipTime = 0.0f;
	/// <summary>
	/// The longest of the roles' delays plus the lengths of their clips.
	/// </summary>
	private float mClipDuration = 0.0f;
	
	// per role: the index of the next clip to play, when it starts, and the clip playing now
	private int[] mRoleAnimIndexes = null;
	/// <summary>
	/// Clip time at which the role's next animation starts.
	/// </summary>
	private float[] mRoleAnimStartTimes = null;
	private string[] mRoleCurrAnimNames = null;
	
	// the camera looks at this object while it runs along the focus path
	private GameObject mFocusObject = null;
	
	#endregion
	
	#region MonoBehaviour
	
	void Update()
	{
		if (!mIsPlaying || mIsPaused)
		{
			return;
		}
		
		mClipTime += Time.deltaTime;
		PlayDueRoleAnims();
		
		if (mClipTime >= mClipDuration)
		{
			NextClip();
		}
	}
	
	#endregion
	
	#region Control
	
	// Plays pClipInfos in order; pOnClipChanged is called as each clip starts (false: the camera is
	// moved), pOnFlowEnd after the last one. No flow of the game loops or leaves the camera free.
	public void AnimFlowPlay(TallenorAnimationFlowRole[] pRoles, Camera pCamera, TallenorSceneRoleAnimFlowClipInfo[] pClipInfos, 
		bool pIsLooped, bool pCameraIsFree, System.Action pOnFlowEnd, System.Action<bool> pOnClipChanged)
	{
		// Stops any running flow first, which drops its callbacks without calling them.
		AnimFlowStop();
		
		mRoles = pRoles;
		mCamera = pCamera;
		mClipInfos = pClipInfos;
		mOnFlowEnd = pOnFlowEnd;
		mOnClipChanged = pOnClipChanged;
		
		mRoleAnimIndexes = new int[mRoles.Length];
		mRoleAnimStartTimes = new float[mRoles.Length];
		mRoleCurrAnimNames = new string[mRoles.Length];
		
		foreach (TallenorAnimationFlowRole lRole in mRoles)
		{
			lRole.RoleObject.SetActive(true);
		}
		
		mIsPlaying = true;
		mIsPaused = false;
		mClipIndex = -1;
		
		NextClip();
	}
	
	public void AnimFlowPause(bool pPaused)
	{
		if (!mIsPlaying || mIsPaused == pPaused)
		{
			return;
		}
		
		mIsPaused = pPaused;
		
		if (pPaused)
		{
			iTween.Pause(mCamera.gameObject);
			iTween.Pause(mFocusObject);
		}
		else
		{
			iTween.Resume(mCamera.gameObject);
			iTween.Resume(mFocusObject);
		}
		
		for (int i = 0; i < mRoles.Length; i++)
		{
			// Speed 0 freezes each role on its current animation; 1 resumes it.
			mRoles[i].RoleObject.animation[mRoleCurrAnimNames[i]].speed = pPaused ? 0.0f : 1.0f;
		}
	}
	
	public void AnimFlowStop()
	{
		if (!mIsPlaying)
		{
			return;
		}
		
		// Unpaused first so the iTweens resume and the role animation speeds go back to 1 before
		// stopping.
		AnimFlowPause(false);
		
		iTween.Stop(mCamera.gameObject);
		iTween.Stop(mFocusObject);
		
		for (int i = 0; i < mRoles.Length; i++)
		{
			mRoles[i].RoleObject.animation.Stop(mRoleCurrAnimNames[i]);
			mRoleCurrAnimNames[i] = null;
		}
		
		mIsPlaying = false;
		// Callbacks are dropped, so a stopped flow never reports its end.
		mOnFlowEnd = null;
		mOnClipChanged = null;
	}
	
	#endregion
	
	#region Clips
	
	private void NextClip()
	{
		mClipIndex++;
		if (mClipIndex >= mClipInfos.Length)
		{
			FinishFlow();
			return;
		}
		
		TallenorSceneRoleAnimFlowClipInfo lInfo = mClipInfos[mClipIndex];
		
		mClipTime = 0.0f;
		mClipDuration = 0.0f;
		
		for (int i = 0; i < mRoles.Length; i++)
		{
			TallenorSceneRoleAnimClipInfo lRoleInfo = lInfo.RoleClipInfos[i];
			
			// E.g. a delay of 0.5 with clips of 1.2 and 2.0 seconds starts them at 0.5 and 1.7,
			// for a role duration of 3.7. A name missing from the role's Animation counts as 0
			// seconds.
			float lRoleDuration = lRoleInfo.Delay;
			mRoleAnimIndexes[i] = 0;
			mRoleAnimStartTimes[i] = lRoleDuration;
			foreach (string lAnimName in lRoleInfo.AnimNames)
			{
				lRoleDuration += ClipLength(mRoles[i], lAnimName);
			}
			
			mClipDuration = Mathf.Max(mClipDuration, lRoleDuration);
		}
		
		// Runs at clip time 0 so roles without a delay start on the clip's first frame.
		PlayDueRoleAnims();
		MoveCamera(lInfo);
		
		if (mOnClipChanged != null)
		{
			mOnClipChanged(false);
		}
	}
	
	private void PlayDueRoleAnims()
	{
		TallenorSceneRoleAnimFlowClipInfo lInfo = mClipInfos[mClipIndex];
		
		for (int i = 0; i < mRoles.Length; i++)
		{
			string[] lAnimNames = lInfo.RoleClipInfos[i].AnimNames;
			// A loop, because one long frame or zero-length clips can pass several start times at
			// once.
			while (mRoleAnimIndexes[i] < lAnimNames.Length && mClipTime >= mRoleAnimStartTimes[i])
			{
				string lAnimName = lAnimNames[mRoleAnimIndexes[i]];
				mRoles[i].RoleObject.animation.Play(lAnimName);
				mRoleCurrAnimNames[i] = lAnimName;
				
				mRoleAnimStartTimes[i] += ClipLength(mRoles[i], lAnimName);
				mRoleAnimIndexes[i]++;
			}
		}
	}
	
	private void FinishFlow()
	{
		mIsPlaying = false;
		
		// Callbacks are cleared before the call, so the end handler can start a new flow without
		// its new callbacks being wiped.
		System.Action lOnFlowEnd = mOnFlowEnd;
		mOnFlowEnd = null;
		mOnClipChanged = null;
		
		if (lOnFlowEnd != null)
		{
			lOnFlowEnd();
		}
	}
	
	private float ClipLength(TallenorAnimationFlowRole pRole, string pAnimName)
	{
		AnimationClip lClip = pRole.RoleObject.animation.GetClip(pAnimName);
		return (lClip != null) ? lClip.length : 0.0f;
	}
	
	#endregion
	
	#region Camera
	
	// the camera runs along the clip's camera paths looking at the focus object, which runs along
	// the first role's focus path
	private void MoveCamera(TallenorSceneRoleAnimFlowClipInfo pInfo)
	{
		List<Vector3> lPoints = new List<Vector3>();
		foreach (TallenorSceneRoleAnimFlowFollowInfoBase lFollowInfo in pInfo.CameraFollowInfos)
		{
			lPoints.AddRange(lFollowInfo.FollowPoints);
		}
		
		// Only the first role's focus info steers where the camera looks.
		TallenorSceneRoleAnimFlowFollowInfoBase lFocusInfo = pInfo.RoleClipInfos[0].FocusInfo;
		Vector3[] lFocusPoints = lFocusInfo.FollowPoints;
		if (mFocusObject == null)
		{
			mFocusObject = new GameObject("AnimFlowFocus");
			mFocusObject.transform.parent = transform;
		}
		
		iTween.Stop(mFocusObject);
		// The focus starts at its first point and tweens only when the path has two or more
		// points.
		mFocusObject.transform.position = lFocusPoints[0];
		if (lFocusPoints.Length > 1)
		{
			iTween.MoveTo(mFocusObject, iTween.Hash("path", lFocusPoints, "movetopath", false, "time", mClipDuration, "easetype", lFocusInfo.EaseType));
		}
		
		Transform lCameraTrans = mCamera.transform;
		lCameraTrans.position = lPoints[0];
		// LookRotation needs a non-zero direction, so the rotation is set only when the first
		// points differ.
		if (lFocusPoints[0] != lPoints[0])
		{
			lCameraTrans.rotation = Quaternion.LookRotation(lFocusPoints[0] - lPoints[0]);
		}
		
		// Camera and focus both tween for mClipDuration and arrive as the clip ends; the first
		// camera info's ease is used for the whole joined path.
		iTween.MoveTo(mCamera.gameObject, iTween.Hash("path", lPoints.ToArray(), "movetopath", false, "time", mClipDuration,
			"easetype", pInfo.CameraFollowInfos[0].EaseType, "looktarget", mFocusObject.transform));
	}
	
	#endregion
}
