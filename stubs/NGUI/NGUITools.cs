// Stand-in for the UI library's helpers (NGUITools): random range and camera lookup.
using UnityEngine;

public static class NGUITools
{
	/// <summary>
	/// Both ends included.
	/// </summary>
	public static int RandomRange(int pMin, int pMax)
	{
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
}
