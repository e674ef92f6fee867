using UnityEngine;
using System;
using System.Collections;

public static class TallenorGlobalDefs
{
	public const string ResourceName_TextureWhite = "texture_white";

	#region Settings

	public static bool Settings_MusicIsOn { get; set; } = true;

	#endregion

	#region GameObject Methods

	public static GameObject AddChild(GameObject pParent, GameObject pPrefab)
	{
		if (pPrefab == null)
		{
			return null;
		}
		return AddChild(pParent, pPrefab.name, pPrefab);
	}

	// Without a prefab an empty object is made
	public static GameObject AddChild(GameObject pParent, string pName, GameObject pPrefab)
	{
		GameObject go = (pPrefab != null) ? (GameObject)UnityEngine.Object.Instantiate(pPrefab) : new GameObject();
		go.name = pName;

		if (pParent != null)
		{
			Transform trans = go.transform;
			trans.parent = pParent.transform;
			if (pPrefab != null)
			{
				trans.localPosition = pPrefab.transform.localPosition;
				trans.localRotation = pPrefab.transform.localRotation;
				trans.localScale = pPrefab.transform.localScale;
			}
			else
			{
				trans.localPosition = Vector3.zero;
				trans.localRotation = Quaternion.identity;
				trans.localScale = Vector3.one;
			}
			go.layer = pParent.layer;
		}
		return go;
	}

	public static T FindInParents<T>(GameObject pGo) where T : Component
	{
		if (pGo == null)
		{
			return null;
		}

		Transform trans = pGo.transform;
		while (trans != null)
		{
			T comp = trans.GetComponent<T>();
			if (comp != null)
			{
				return comp;
			}
			trans = trans.parent;
		}
		return null;
	}

	public static GameObject PickObject(Camera pCamera, Vector2 pScreenPos, int pLayerMask)
	{
		Ray ray = pCamera.ScreenPointToRay(new Vector3(pScreenPos.x, pScreenPos.y, 0f));
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, pCamera.farClipPlane, pLayerMask))
		{
			return hit.collider.gameObject;
		}
		return null;
	}

	#endregion

	#region Math Methods

	// The world point under the screen position on the plane z = pWorldZ
	public static Vector3 GetWorldPos(Camera pCamera, Vector3 pScreenPos, float pWorldZ)
	{
		Ray ray = pCamera.ScreenPointToRay(new Vector3(pScreenPos.x, pScreenPos.y, 0f));
		if (Mathf.Approximately(ray.direction.z, 0f))
		{
			return new Vector3(ray.origin.x, ray.origin.y, pWorldZ);
		}
		float distance = (pWorldZ - ray.origin.z) / ray.direction.z;
		return ray.origin + ray.direction * distance;
	}

	public static Vector3 GetWorldPos(Camera pCamera, Vector2 pScreenPos, float pWorldZ)
	{
		return GetWorldPos(pCamera, new Vector3(pScreenPos.x, pScreenPos.y, 0f), pWorldZ);
	}

	// Wraps to (-180, 180]
	public static float WrapAngle(float pAngle)
	{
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
		if (pUITexture == null)
		{
			return;
		}

		Transform trans = pUITexture.transform;
		Vector3 scale = trans.lossyScale;
		scale.x = Mathf.Abs(scale.x);
		scale.y = Mathf.Abs(scale.y);

		Camera camera = Camera.main;
		if (pFillCameraView && camera != null && scale.x > 0f && scale.y > 0f)
		{
			Transform cameraTrans = camera.transform;
			float viewHeight;
			if (camera.orthographic)
			{
				viewHeight = camera.orthographicSize * 2f;
			}
			else
			{
				float depth = Vector3.Dot(trans.position - cameraTrans.position, cameraTrans.forward);
				viewHeight = 2f * depth * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
			}
			float viewWidth = viewHeight * camera.aspect;
			pUITexture.width = Mathf.Max(2, Mathf.RoundToInt(viewWidth / scale.x));
			pUITexture.height = Mathf.Max(2, Mathf.RoundToInt(viewHeight / scale.y));
		}

		Texture texture = pUITexture.mainTexture;
		float widgetWidth = pUITexture.width * scale.x;
		float widgetHeight = pUITexture.height * scale.y;
		if (texture == null || texture.width <= 0 || texture.height <= 0 || widgetWidth <= 0f || widgetHeight <= 0f)
		{
			pUITexture.uvRect = new Rect(0f, 0f, 1f, 1f);
			return;
		}

		float widgetAspect = widgetWidth / widgetHeight;
		float textureAspect = (float)texture.width / texture.height;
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
			lHash = (lHash ^ lChar) * 16777619;
		}

		return unchecked((int)lHash);
	}

	#endregion

	#region Assets Methods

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
