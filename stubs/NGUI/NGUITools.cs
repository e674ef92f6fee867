// Stand-in for the UI library's helpers (NGUITools): random range, camera lookup, child creation, sound.
using UnityEngine;

public static class NGUITools
{
	private static AudioSource mSoundSource;

	/// <summary>
	/// Both ends included.
	/// </summary>
	public static int RandomRange(int pMin, int pMax)
	{
		if (pMin == pMax) return pMin;
		return Random.Range(pMin, pMax + 1);
	}

	/// <summary>
	/// The first enabled camera that draws the layer.
	/// </summary>
	public static Camera FindCameraForLayer(int pLayer)
	{
		int layerMask = 1 << pLayer;
		foreach (Camera camera in Camera.allCameras)
		{
			if (camera.enabled && (camera.cullingMask & layerMask) != 0) return camera;
		}
		return null;
	}

	public static GameObject AddChild(GameObject pParent, GameObject pPrefab)
	{
		GameObject go = Object.Instantiate(pPrefab) as GameObject;
		if (go != null && pParent != null)
		{
			Transform t = go.transform;
			t.parent = pParent.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = pParent.layer;
		}
		return go;
	}

	public static void SetActive(GameObject pGo, bool pState)
	{
		if (pGo != null) pGo.SetActive(pState);
	}

	/// <summary>
	/// Plays the clip on a sound source kept across levels.
	/// </summary>
	public static AudioSource PlaySound(AudioClip pClip, float pVolume = 1f)
	{
		if (pClip == null) return null;

		if (mSoundSource == null)
		{
			GameObject go = new GameObject("UI Sound");
			Object.DontDestroyOnLoad(go);
			mSoundSource = go.AddComponent<AudioSource>();
		}
		mSoundSource.clip = pClip;
		mSoundSource.volume = pVolume;
		mSoundSource.Play();
		return mSoundSource;
	}
}
