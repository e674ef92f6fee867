using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("Tallenor/Scene/Role Animation Flow Controller")]
public class TallenorSceneRoleAnimationFlowController : MonoBehaviour
{
	private TallenorAnimationFlowRole[] mRoles = null;
	private Camera mCamera = null;
	private TallenorSceneRoleAnimFlowClipInfo[] mClipInfos = null;
	private bool mIsLooped = false;
	private bool mCameraIsFree = false;
	private System.Action mOnFlowEnd = null;
	private System.Action<bool> mOnClipChanged = null;
	
	private bool mIsPlaying = false;
	private bool mIsPaused = false;
	
	#region Clip progress
	
	private int mClipIndex = -1;
	private int mRepeatTimesLeft = 0;
	private float mClipTime = 0.0f;
	private float mClipDuration = 0.0f;
	
	// per role: the next clip name to play, when it starts, and the clip playing now
	private int[] mRoleAnimIndexes = null;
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
	
	/// <summary>
	/// Plays pClipInfos in order with pRoles and pCamera. pIsLooped starts again from the first clip
	/// instead of ending; pCameraIsFree leaves the camera alone. pOnClipChanged is called as each clip
	/// starts, with true when the flow does not move the camera in that clip; pOnFlowEnd after the
	/// last clip. AnimFlowStop calls neither.
	/// </summary>
	public void AnimFlowPlay(TallenorAnimationFlowRole[] pRoles, Camera pCamera, TallenorSceneRoleAnimFlowClipInfo[] pClipInfos, 
		bool pIsLooped, bool pCameraIsFree, System.Action pOnFlowEnd, System.Action<bool> pOnClipChanged)
	{
		AnimFlowStop();
		
		mRoles = (pRoles != null) ? pRoles : new TallenorAnimationFlowRole[0];
		mCamera = pCamera;
		mClipInfos = (pClipInfos != null) ? pClipInfos : new TallenorSceneRoleAnimFlowClipInfo[0];
		mIsLooped = pIsLooped;
		mCameraIsFree = pCameraIsFree;
		mOnFlowEnd = pOnFlowEnd;
		mOnClipChanged = pOnClipChanged;
		
		mRoleAnimIndexes = new int[mRoles.Length];
		mRoleAnimStartTimes = new float[mRoles.Length];
		mRoleCurrAnimNames = new string[mRoles.Length];
		
		foreach (TallenorAnimationFlowRole lRole in mRoles)
		{
			if (lRole != null && lRole.RoleObject != null && !lRole.RoleObject.activeSelf)
			{
				lRole.RoleObject.SetActive(true);
			}
		}
		
		mIsPlaying = true;
		mIsPaused = false;
		mClipIndex = -1;
		mRepeatTimesLeft = 0;
		
		NextClip();
	}
	
	public void AnimFlowPause(bool pPaused)
	{
		if (!mIsPlaying || mIsPaused == pPaused)
		{
			return;
		}
		
		mIsPaused = pPaused;
		
		PauseTween(mCamera != null ? mCamera.gameObject : null, pPaused);
		PauseTween(mFocusObject, pPaused);
		
		for (int i = 0; i < mRoles.Length; i++)
		{
			Animation lAnimation = RoleAnimation(mRoles[i]);
			if (lAnimation == null || string.IsNullOrEmpty(mRoleCurrAnimNames[i]))
			{
				continue;
			}
			
			AnimationState lState = lAnimation[mRoleCurrAnimNames[i]];
			if (lState != null)
			{
				lState.speed = pPaused ? 0.0f : 1.0f;
			}
		}
	}
	
	public void AnimFlowStop()
	{
		if (!mIsPlaying)
		{
			return;
		}
		
		AnimFlowPause(false);
		
		if (mCamera != null)
		{
			iTween.Stop(mCamera.gameObject);
		}
		
		if (mFocusObject != null)
		{
			iTween.Stop(mFocusObject);
		}
		
		for (int i = 0; i < mRoles.Length; i++)
		{
			Animation lAnimation = RoleAnimation(mRoles[i]);
			if (lAnimation != null && !string.IsNullOrEmpty(mRoleCurrAnimNames[i]))
			{
				lAnimation.Stop(mRoleCurrAnimNames[i]);
			}
			mRoleCurrAnimNames[i] = null;
		}
		
		mIsPlaying = false;
		mOnFlowEnd = null;
		mOnClipChanged = null;
	}
	
	#endregion
	
	#region Clips
	
	private void NextClip()
	{
		if (mClipIndex >= 0 && mRepeatTimesLeft > 1)
		{
			mRepeatTimesLeft--;
			StartClip();
			return;
		}
		
		mClipIndex++;
		if (mClipIndex >= mClipInfos.Length)
		{
			if (mIsLooped && mClipInfos.Length > 0)
			{
				mClipIndex = 0;
			}
			else
			{
				FinishFlow();
				return;
			}
		}
		
		TallenorSceneRoleAnimFlowClipInfo lInfo = mClipInfos[mClipIndex];
		mRepeatTimesLeft = (lInfo.RepeatTimesMin == lInfo.RepeatTimesMax) ? lInfo.RepeatTimesMin : Random.Range(lInfo.RepeatTimesMin, lInfo.RepeatTimesMax + 1);
		
		StartClip();
	}
	
	private void StartClip()
	{
		TallenorSceneRoleAnimFlowClipInfo lInfo = mClipInfos[mClipIndex];
		
		mClipTime = 0.0f;
		mClipDuration = 0.0f;
		
		for (int i = 0; i < mRoles.Length; i++)
		{
			mRoleAnimIndexes[i] = 0;
			mRoleAnimStartTimes[i] = 0.0f;
			
			TallenorSceneRoleAnimClipInfo lRoleInfo = RoleClipInfo(lInfo, i);
			if (lRoleInfo == null)
			{
				continue;
			}
			
			float lRoleDuration = Mathf.Max(0.0f, lRoleInfo.Delay);
			mRoleAnimStartTimes[i] = lRoleDuration;
			foreach (string lAnimName in lRoleInfo.AnimNames)
			{
				lRoleDuration += ClipLength(mRoles[i], lAnimName);
			}
			
			mClipDuration = Mathf.Max(mClipDuration, lRoleDuration);
		}
		
		PlayDueRoleAnims();
		
		bool lCameraIsMoved = MoveCamera(lInfo);
		
		if (mOnClipChanged != null)
		{
			mOnClipChanged(!lCameraIsMoved);
		}
	}
	
	private void PlayDueRoleAnims()
	{
		TallenorSceneRoleAnimFlowClipInfo lInfo = mClipInfos[mClipIndex];
		
		for (int i = 0; i < mRoles.Length; i++)
		{
			TallenorSceneRoleAnimClipInfo lRoleInfo = RoleClipInfo(lInfo, i);
			if (lRoleInfo == null)
			{
				continue;
			}
			
			while (mRoleAnimIndexes[i] < lRoleInfo.AnimNames.Length && mClipTime >= mRoleAnimStartTimes[i])
			{
				string lAnimName = lRoleInfo.AnimNames[mRoleAnimIndexes[i]];
				
				Animation lAnimation = RoleAnimation(mRoles[i]);
				if (lAnimation != null && !string.IsNullOrEmpty(lAnimName))
				{
					lAnimation.Play(lAnimName);
				}
				mRoleCurrAnimNames[i] = lAnimName;
				
				mRoleAnimStartTimes[i] += ClipLength(mRoles[i], lAnimName);
				mRoleAnimIndexes[i]++;
			}
		}
	}
	
	private void FinishFlow()
	{
		mIsPlaying = false;
		
		System.Action lOnFlowEnd = mOnFlowEnd;
		mOnFlowEnd = null;
		mOnClipChanged = null;
		
		if (lOnFlowEnd != null)
		{
			lOnFlowEnd();
		}
	}
	
	#endregion
	
	#region Camera
	
	/// <summary>
	/// Runs the camera along the clip's camera paths (joined in order) over the clip's duration,
	/// looking at the focus path's point, or at the first role's bone when there is no focus path.
	/// Returns false when the camera is not moved.
	/// </summary>
	private bool MoveCamera(TallenorSceneRoleAnimFlowClipInfo pInfo)
	{
		if (mCameraIsFree || mCamera == null || mClipDuration <= 0.0f)
		{
			return false;
		}
		
		List<Vector3> lPoints = new List<Vector3>();
		iTween.EaseType lEaseType = iTween.EaseType.linear;
		bool lEaseIsSet = false;
		
		foreach (TallenorSceneRoleAnimFlowFollowInfoBase lFollowInfo in pInfo.CameraFollowInfos)
		{
			if (lFollowInfo == null)
			{
				continue;
			}
			
			Vector3[] lFollowPoints = lFollowInfo.FollowPoints;
			if (lFollowPoints == null || lFollowPoints.Length == 0)
			{
				continue;
			}
			
			if (!lEaseIsSet)
			{
				lEaseType = lFollowInfo.EaseType;
				lEaseIsSet = true;
			}
			lPoints.AddRange(lFollowPoints);
		}
		
		if (lPoints.Count == 0)
		{
			return false;
		}
		
		Transform lLookTarget = StartFocus(pInfo);
		
		GameObject lCameraObj = mCamera.gameObject;
		lCameraObj.transform.position = lPoints[0];
		if (lLookTarget != null && lLookTarget.position != lPoints[0])
		{
			lCameraObj.transform.rotation = Quaternion.LookRotation(lLookTarget.position - lPoints[0]);
		}
		
		Hashtable lArgs;
		if (lPoints.Count == 1)
		{
			lArgs = iTween.Hash("position", lPoints[0], "time", mClipDuration, "easetype", lEaseType);
		}
		else
		{
			lArgs = iTween.Hash("path", lPoints.ToArray(), "movetopath", false, "time", mClipDuration, "easetype", lEaseType);
		}
		
		if (lLookTarget != null)
		{
			lArgs["looktarget"] = lLookTarget;
		}
		
		iTween.MoveTo(lCameraObj, lArgs);
		
		return true;
	}
	
	/// <summary>
	/// Starts the focus object along the first role focus path of the clip and returns it, or returns
	/// the first role's bone when no role has a focus path.
	/// </summary>
	private Transform StartFocus(TallenorSceneRoleAnimFlowClipInfo pInfo)
	{
		foreach (TallenorSceneRoleAnimClipInfo lRoleInfo in pInfo.RoleClipInfos)
		{
			if (lRoleInfo == null || lRoleInfo.FocusInfo == null)
			{
				continue;
			}
			
			Vector3[] lFocusPoints = lRoleInfo.FocusInfo.FollowPoints;
			if (lFocusPoints == null || lFocusPoints.Length == 0)
			{
				continue;
			}
			
			if (mFocusObject == null)
			{
				mFocusObject = new GameObject("AnimFlowFocus");
				mFocusObject.transform.parent = transform;
			}
			
			iTween.Stop(mFocusObject);
			mFocusObject.transform.position = lFocusPoints[0];
			
			if (lFocusPoints.Length > 1)
			{
				iTween.MoveTo(mFocusObject, iTween.Hash("path", lFocusPoints, "movetopath", false, "time", mClipDuration, "easetype", lRoleInfo.FocusInfo.EaseType));
			}
			
			return mFocusObject.transform;
		}
		
		foreach (TallenorAnimationFlowRole lRole in mRoles)
		{
			if (lRole != null && lRole.RoleBone != null)
			{
				return lRole.RoleBone;
			}
		}
		
		return null;
	}
	
	private void PauseTween(GameObject pObject, bool pPaused)
	{
		if (pObject == null)
		{
			return;
		}
		
		if (pPaused)
		{
			iTween.Pause(pObject);
		}
		else
		{
			iTween.Resume(pObject);
		}
	}
	
	#endregion
	
	#region Helpers
	
	private TallenorSceneRoleAnimClipInfo RoleClipInfo(TallenorSceneRoleAnimFlowClipInfo pInfo, int pRoleIndex)
	{
		if (pRoleIndex >= pInfo.RoleClipInfos.Length)
		{
			return null;
		}
		
		return pInfo.RoleClipInfos[pRoleIndex];
	}
	
	private Animation RoleAnimation(TallenorAnimationFlowRole pRole)
	{
		if (pRole == null || pRole.RoleObject == null)
		{
			return null;
		}
		
		return pRole.RoleObject.animation;
	}
	
	private float ClipLength(TallenorAnimationFlowRole pRole, string pAnimName)
	{
		Animation lAnimation = RoleAnimation(pRole);
		if (lAnimation == null || string.IsNullOrEmpty(pAnimName))
		{
			return 0.0f;
		}
		
		AnimationClip lClip = lAnimation.GetClip(pAnimName);
		return (lClip != null) ? lClip.length : 0.0f;
	}
	
	#endregion
}
