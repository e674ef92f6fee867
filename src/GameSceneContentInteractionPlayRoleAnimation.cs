/*
 * Plays a role's animation as a coroutine interaction, optionally alongside the main character,
 * and waits until both clips finish or an interrupt request arrives. Before playing, it disables
 * the main character's NavMeshAgent and stops and disables both idle-animation players, then
 * re-enables them once playback ends. mWantInterrupted is read and cleared each frame; when set,
 * it stops the clips and audio and records mIsInterrupted.
 */
using UnityEngine;
using System.Collections;

public class GameSceneContentInteractionPlayRoleAnimation : GameSceneContentInteraction
{
	public GameTtaiContentType targetRoleType;
	public Animation roleAnim;
	public string roleAnimName;
	public bool playWithMainCharacter;
	public Animation mainCharacterAnim;
	public string mainCharacterAnimName;
	public AudioClip animAudioClip;

	protected override IEnumerator ProcessInteraction ()
	{
		if (roleAnim == null) {
			yield break;
		}

		AnimationClip animClip = roleAnim.GetClip(roleAnimName);
		if (animClip == null) {
			yield break;
		}
		
		// When playWithMainCharacter is set, mainCharacterAnim must be assigned, since its game
		// object is read here.
		NavMeshAgent mainCharacterAgent = playWithMainCharacter ? TallenorGlobalDefs.FindInParents<NavMeshAgent>(mainCharacterAnim.gameObject) : null;
		if (mainCharacterAgent != null) {
			mainCharacterAgent.enabled = false;
		}
		
		TallenorRoleIdleAnimationPlayer mainCharacterAnimPlayer = playWithMainCharacter ? mainCharacterAnim.GetComponent<TallenorRoleIdleAnimationPlayer>() : null;
		if (mainCharacterAnimPlayer != null) {
			mainCharacterAnimPlayer.StopAnimation();
			mainCharacterAnimPlayer.enabled = false;
		}
		
		TallenorRoleIdleAnimationPlayer animPlayer = roleAnim.GetComponent<TallenorRoleIdleAnimationPlayer>();
		if (animPlayer != null) {
			animPlayer.StopAnimation();
			animPlayer.enabled = false;
		}
		
		if (playWithMainCharacter) {
			Vector3 targetPos = TargetTriggerPosition;
			// The character keeps its current height; only its ground position moves to the trigger.
			targetPos.y = targetTrans.position.y;
			targetTrans.position = targetPos;
			
			Vector3 targetEulerAngles = transform.eulerAngles;
			// Turns the character to face opposite this trigger's yaw, e.g. a trigger yaw of 90
			// gives 270 before WrapAngle.
			targetEulerAngles.y = TallenorGlobalDefs.WrapAngle(targetEulerAngles.y + 180.0f);
			targetTrans.eulerAngles = targetEulerAngles;
			
			mainCharacterAnim.Play(mainCharacterAnimName);
		}
		
		roleAnim.Play(roleAnimName);
		
		if (TallenorGlobalDefs.Settings_MusicIsOn && audio != null) {
			audio.clip = animAudioClip;
			audio.loop = false;
			audio.Play();
		}
		
		// The loop runs while either clip plays; after an interrupt both are stopped, so the next
		// check ends it.
		while (roleAnim.IsPlaying(roleAnimName) || 
			(playWithMainCharacter && mainCharacterAnim.IsPlaying(mainCharacterAnimName))) {
			yield return new WaitForEndOfFrame();
			
			if (mWantInterrupted) {
				mWantInterrupted = false;
				
				if (playWithMainCharacter) {
					mainCharacterAnim.Stop(mainCharacterAnimName);
				}
				
				roleAnim.Stop(roleAnimName);
				
				if (audio != null && audio.isPlaying) {
					audio.Stop();
				}
				
				mIsInterrupted = true;
			}
		}
		
		// Restoration runs after both normal completion and an interrupt.
		if (mainCharacterAgent != null) {
			mainCharacterAgent.enabled = true;
		}
		
		if (mainCharacterAnimPlayer != null) {
			mainCharacterAnimPlayer.enabled = true;
			mainCharacterAnimPlayer.SwitchAnimation(true);
		}
		
		if (animPlayer != null) {
			animPlayer.enabled = true;
			animPlayer.SwitchAnimation(true);
		}
	}
}
