/*
 * Answers device questions (identifier, memory and processor class, screen width class, camera
 * presence) and uses them to load resolution-specific resources and to open web addresses. Every
 * value is read live from Unity's SystemInfo, Screen and WebCamTexture.
 */
using UnityEngine;
using System;

public static class TallenorPlatformSpecialSettings
{
	public const string DefaultImageFormat = "png";
	public const string LocalPathProtocalHeader = "file://";

	#region Device Infos

	public static string UUID
	{
		get
		{
			return SystemInfo.deviceUniqueIdentifier;
		}
	}

	public static bool IsLowEndDevice
	{
		get
		{
			// SystemInfo sizes are in megabytes; a device that matches neither this nor
			// IsHighEndDevice is mid-range.
			return (SystemInfo.systemMemorySize < 1024 || SystemInfo.processorCount < 2 || SystemInfo.graphicsMemorySize < 256);
		}
	}

	public static bool IsHighEndDevice
	{
		get
		{
			return (SystemInfo.systemMemorySize >= 3072 && SystemInfo.processorCount >= 4 && SystemInfo.graphicsMemorySize >= 1024);
		}
	}

	public static bool IsHighResolutionDevice
	{
		get
		{
			// Based on the current Screen.width alone, so the answer can change with orientation;
			// widths from 801 to 2047 count as neither high nor low.
			return Screen.width >= 2048;
		}
	}

	public static bool IsLowResolutionDevice
	{
		get
		{
			return Screen.width <= 800;
		}
	}

	public static bool CameraDeviceIsAvailable
	{
		get
		{
			return WebCamTexture.devices.Length > 0;
		}
	}

	#endregion

	#region Resources

	// High resolution devices prefer the "_hd" asset, low resolution ones the "_ld" asset
	public static T LoadResourceMatchDevice<T>(string pName) where T : UnityEngine.Object
	{
		T asset = null;
		if (IsHighResolutionDevice)
		{
			asset = Resources.Load(pName + "_hd", typeof(T)) as T;
		}
		else if (IsLowResolutionDevice)
		{
			asset = Resources.Load(pName + "_ld", typeof(T)) as T;
		}

		// Falls back to the plain name when no variant applies or the variant is missing, so a
		// 1280-wide screen loads pName directly.
		if (asset == null)
		{
			asset = Resources.Load(pName, typeof(T)) as T;
		}
		return asset;
	}

	#endregion

	#region Urls

	public static bool CanOpenUrl(string pUrl)
	{
		// Only http and https count, with the scheme matched regardless of case.
		return (pUrl.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || pUrl.StartsWith("https://", StringComparison.OrdinalIgnoreCase));
	}

	// Every address opens outside the game on this platform
	public static void OpenUrl(string pUrl, bool pForceOutside)
	{
		Application.OpenURL(pUrl);
	}

	#endregion
}
