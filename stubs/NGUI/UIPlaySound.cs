// Stand-in for the UI library's click sound (UIPlaySound): plays its clip on click while enabled.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;

	// One sound source, kept across levels, plays every click.
	private static AudioSource mSoundSource;

	void OnClick()
	{
		// Messages reach disabled components too.
		if (!enabled) return;

		if (mSoundSource == null)
		{
			GameObject go = new GameObject("UI Sound");
			DontDestroyOnLoad(go);
			mSoundSource = go.AddComponent<AudioSource>();
		}
		mSoundSource.clip = audioClip;
		mSoundSource.Play();
	}
}
