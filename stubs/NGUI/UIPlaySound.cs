// Stand-in for the UI library's click sound (UIPlaySound): plays its clip on click while enabled.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;
	public float volume = 1f;

	void OnClick()
	{
		// Messages reach disabled components too.
		if (enabled) NGUITools.PlaySound(audioClip, volume);
	}
}
