/*
 * Static helpers shared across the game: an in-memory music setting, scene-object helpers for
 * instantiating children, finding components and bones and picking by raycast, camera and angle
 * math, cropping a UI texture to cover its widget, a stable string hash, and a coroutine that
 * unloads unused assets. The only state held is the music flag.
 */
using UnityEngine;
using System;
using System.Collections;

public static class TallenorGlobalDefs
{
	public const string ResourceName_TextureWhite = "texture_white";

	#region Settings

	/// <summary>
	/// Nothing here saves it, so it starts on each run.
	/// </summary>
	private static bool mSettingsMusicIsOn = true;

	public static bool Settings_MusicIsOn
	{
		get
		{
			return mSettingsMusicIsOn;
		}
		set
		{
			mSettingsMusicIsOn = value;
		}
	}

	#endregion

	#region GameObject Methods

	public static GameObject AddChild(GameObject pParent, GameObject pPrefab)
	{
		return AddChild(pParent, pPrefab.name, pPrefab);
	}

	public static GameObject AddChild(GameObject pParent, string pName, GameObject pPrefab)
	{
		// Parented after instantiation, then the prefab's local position, rotation and scale are
		// reapplied, so the child sits under pParent as the prefab sat under its own parent.
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(pPrefab);
		go.name = pName;
		go.layer = pParent.layer;

		Transform trans = go.transform;
		trans.parent = pParent.transform;
		trans.localPosition = pPrefab.transform.localPosition;
		trans.localRotation = pPrefab.transform.localRotation;
		trans.localScale = pPrefab.transform.localScale;
		return go;
	}

	public static T FindInParents<T>(GameObject pGo) where T : Component
	{
		// Starts at pGo itself, so a component on pGo is returned before any on its parents; null
		// when the root is passed without a match.
		for (Transform trans = pGo.transform; trans != null; trans = trans.parent)
		{
			T comp = trans.GetComponent<T>();
			if (comp != null)
			{
				return comp;
			}
		}
		return null;
	}

	// The transform named pName in pRoot's hierarchy, else pRoot itself
	public static Transform FindBone(Transform pRoot, string pName)
	{
		// GetComponentsInChildren includes pRoot and inactive objects in depth-first order, so
		// with duplicate names the first one met is returned.
		foreach (Transform trans in pRoot.GetComponentsInChildren<Transform>(true))
		{
			if (trans.name == pName)
			{
				return trans;
			}
		}
		return pRoot;
	}

	public static GameObject PickObject(Camera pCamera, Vector2 pScreenPos, int pLayerMask)
	{
		RaycastHit hit;
		// The ray reaches only as far as the camera's far clip plane, and only colliders in
		// pLayerMask are hit.
		if (Physics.Raycast(pCamera.ScreenPointToRay(pScreenPos), out hit, pCamera.farClipPlane, pLayerMask))
		{
			return hit.collider.gameObject;
		}
		return null;
	}

	#endregion

	#region Math Methods

	// The world point under the screen position on the plane z = pWorldZ
	public static Vector3 GetWorldPos(Camera pCamera, Vector2 pScreenPos, float pWorldZ)
	{
		Ray ray = pCamera.ScreenPointToRay(pScreenPos);
		// Solves origin.z + t·direction.z = pWorldZ for t, e.g. origin z = -10, direction z = 0.5
		// and pWorldZ = 0 give t = 20. A ray parallel to the plane (direction.z = 0) divides by
		// zero.
		return ray.origin + ray.direction * ((pWorldZ - ray.origin.z) / ray.direction.z);
	}

	// Wraps to (-180, 180]
	public static float WrapAngle(float pAngle)
	{
		// C# % keeps the sign of the dividend: -190 stays -190 here and is then moved to 170,
		// while 540 becomes 180, which is kept.
		pAngle %= 360f;
		if (pAngle > 180f)
		{
			pAngle -= 360f;
		}
		else if (pAngle <= -180f)
		{
			pAngle += 360f;
		}
		return pAngle;
	}

	#endregion

	#region UI Methods

	// Crops the uvRect so the picture covers the widget keeping its aspect;
	// pFillCameraView first sizes the widget to cover the main camera's view where it stands
	public static void NormalizeUITextureUVRect(UITexture pUITexture, bool pFillCameraView = false)
	{
		Transform trans = pUITexture.transform;
		Vector3 scale = trans.lossyScale;
		scale.x = Mathf.Abs(scale.x);
		scale.y = Mathf.Abs(scale.y);

		if (pFillCameraView)
		{
			Camera camera = Camera.main;
			Transform cameraTrans = camera.transform;
			float depth = Vector3.Dot(trans.position - cameraTrans.position, cameraTrans.forward);
			// Height of the view frustum at the widget's depth, 2·d·tan(fov/2); dividing by the
			// lossy scale below turns world size into widget units, at least 2 each.
			float viewHeight = 2f * depth * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
			pUITexture.width = Mathf.Max(2, Mathf.RoundToInt(viewHeight * camera.aspect / scale.x));
			pUITexture.height = Mathf.Max(2, Mathf.RoundToInt(viewHeight / scale.y));
		}

		Texture texture = pUITexture.mainTexture;
		if (texture == null)
		{
			pUITexture.uvRect = new Rect(0f, 0f, 1f, 1f);
			return;
		}

		float widgetAspect = (pUITexture.width * scale.x) / (pUITexture.height * scale.y);
		float textureAspect = (float)texture.width / texture.height;
		// Example: for a widget of 200×100 (aspect 2) and a square texture (aspect 1), the else
		// branch gives uvHeight 0.5 at y 0.25, keeping the middle half of the picture vertically.
		if (textureAspect > widgetAspect)
		{
			float uvWidth = widgetAspect / textureAspect;
			pUITexture.uvRect = new Rect((1f - uvWidth) / 2f, 0f, uvWidth, 1f);
		}
		else
		{
			float uvHeight = textureAspect / widgetAspect;
			pUITexture.uvRect = new Rect(0f, (1f - uvHeight) / 2f, 1f, uvHeight);
		}
	}

	#endregion

	#region Record Methods

	/// <summary>
	/// FNV-1a of the string's UTF-16 code units: the same on every run, unlike string.GetHashCode,
	/// so it can key and verify saved records.
	/// </summary>
	public static int StableHashCode(string pText)
	{
		uint lHash = 2166136261;
		foreach (char lChar in pText)
		{
			// uint arithmetic wraps modulo 2^32 in the default unchecked context; an empty string
			// returns the starting value reinterpreted as int.
			lHash = (lHash ^ lChar) * 16777619;
		}

		return unchecked((int)lHash);
	}

	#endregion

	#region Assets Methods

	/// <summary>
	/// Must be run as a coroutine: it yields a frame at a time until unloading finishes, then
	/// forces a garbage collection.
	/// </summary>
	public static IEnumerator CleanUnusedAssets()
	{
		AsyncOperation operation = Resources.UnloadUnusedAssets();
		while (!operation.isDone)
		{
			yield return null;
		}
		GC.Collect();
	}

	#endregion
}
