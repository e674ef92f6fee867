/*
 * Plays a named clip through the main controller's background music. ResumeBgMusic then polls
 * every frame until that clip stops and switches back to the default music. Leaving the area stops
 * the clip if it is still playing. Awake builds the music info from audioClipResourceName, so it
 * must run before ProcessInteraction reads BgMusicName.
 */
using UnityEngine;
using System.Collections;

public class GameSceneContentInteractionPlayAudio : GameSceneContentInteraction
{
	public string audioClipResourceName;
	public GameBgMusicContentInfo gameAudioClipResourceName;
	void Awake()
	{
		gameAudioClipResourceName = new GameBgMusicContentInfo(audioClipResourceName);
	}
	protected override IEnumerator ProcessInteraction()
	{
		if (string.IsNullOrEmpty(gameAudioClipResourceName.BgMusicName))
		{
			yield break;
		}
		GameMainController.SharedController.PlayBgMusic(gameAudioClipResourceName, false);
		// Not awaited, so onInteractionFinished fires right after playback starts, not when it
		// ends.
		StartCoroutine(ResumeBgMusic());
	}
	public override void OnTriggerAreaExit()
	{
		if (GameMainController.SharedController.BgMusicIsPlaying(gameAudioClipResourceName))
		{
			GameMainController.SharedController.StopBgMusic();
		}
		base.OnTriggerAreaExit();
	}
	private IEnumerator ResumeBgMusic()
	{
		while(GameMainController.SharedController.BgMusicIsPlaying(gameAudioClipResourceName))
		{
			yield return new WaitForEndOfFrame();
		}
		// Resumes the default music only if the controller still holds this clip's info, so music
		// started by something else in the meantime is kept.
		if (GameMainController.SharedController.BgMusicContentInfo == gameAudioClipResourceName)
		{
			GameMainController.SharedController.PlayBgMusic(GameData.SharedData.BgMusicContentInfo(GameBgMusicType.Default), true);
		}
	}
}
