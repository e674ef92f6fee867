// Stand-in for the engine (UnityEngine): Application, Time, Screen, SystemInfo and Handheld of a simulated Android device.
using System;

namespace UnityEngine
{
	#region Enums

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		PS3 = 9,
		XBOX360 = 10,
		Android = 11,
		LinuxPlayer = 13,
		WP8Player = 21,
	}

	public enum SystemLanguage
	{
		Afrikaans = 0,
		Arabic = 1,
		Basque = 2,
		Belarusian = 3,
		Bulgarian = 4,
		Catalan = 5,
		Chinese = 6,
		Czech = 7,
		Danish = 8,
		Dutch = 9,
		English = 10,
		Estonian = 11,
		Faroese = 12,
		Finnish = 13,
		French = 14,
		German = 15,
		Greek = 16,
		Hebrew = 17,
		Hungarian = 18,
		Icelandic = 19,
		Indonesian = 20,
		Italian = 21,
		Japanese = 22,
		Korean = 23,
		Latvian = 24,
		Lithuanian = 25,
		Norwegian = 26,
		Polish = 27,
		Portuguese = 28,
		Romanian = 29,
		Russian = 30,
		SerboCroatian = 31,
		Slovak = 32,
		Slovenian = 33,
		Spanish = 34,
		Swedish = 35,
		Thai = 36,
		Turkish = 37,
		Ukrainian = 38,
		Vietnamese = 39,
		Unknown = 40,
	}

	public enum ScreenOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		AutoRotation = 5,
	}

	public enum DeviceOrientation
	{
		Unknown = 0,
		Portrait = 1,
		PortraitUpsideDown = 2,
		LandscapeLeft = 3,
		LandscapeRight = 4,
		FaceUp = 5,
		FaceDown = 6,
	}

	public enum DeviceType
	{
		Unknown = 0,
		Handheld = 1,
		Console = 2,
		Desktop = 3,
	}

	public enum AndroidActivityIndicatorStyle
	{
		DontShow = -1,
		Large = 0,
		InversedLarge = 1,
		Small = 2,
		InversedSmall = 3,
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2,
	}

	#endregion

	#region Application

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static bool isPlaying { get { return true; } }
		public static bool isMobilePlatform { get { return true; } }
		public static bool isLoadingLevel { get { return false; } }
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static string unityVersion { get { return "4.6.9f1"; } }
		public static string bundleIdentifier { get { return "com.example.dressup"; } }
		public static int targetFrameRate { get; set; }
		public static bool runInBackground { get; set; }

		public static string dataPath
		{
			get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
		}

		public static string streamingAssetsPath
		{
			get { return dataPath + "/StreamingAssets"; }
		}

		public static string persistentDataPath
		{
			get
			{
				EngineHost.EnsureDataPaths();
				return EngineHost.mPersistentDataPath;
			}
		}

		public static string temporaryCachePath
		{
			get
			{
				EngineHost.EnsureDataPaths();
				return EngineHost.mTemporaryCachePath;
			}
		}

		public static int loadedLevel { get { return EngineHost.mLoadedLevel; } }
		public static string loadedLevelName { get { return EngineHost.mLoadedLevelName; } }

		public static void LoadLevel(string name)
		{
			EngineHost.LoadLevel(name, false);
		}

		public static void LoadLevel(int index)
		{
			EngineHost.LoadLevel(EngineHost.LevelName(index), false);
		}

		public static void LoadLevelAdditive(string name)
		{
			EngineHost.LoadLevel(name, true);
		}

		public static void OpenURL(string url)
		{
			EngineHost.OpenedUrls.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			PlayerPrefs.Save();
			EngineHost.QuitRequested = true;
		}
	}

	#endregion

	#region Time

	public static class Time
	{
		public static float time { get { return (float)EngineHost.Now; } }
		public static float deltaTime { get { return EngineHost.kFrameTime; } }
		public static float smoothDeltaTime { get { return EngineHost.kFrameTime; } }
		public static float unscaledTime { get { return (float)EngineHost.Now; } }
		public static float unscaledDeltaTime { get { return EngineHost.kFrameTime; } }
		public static float fixedDeltaTime { get { return EngineHost.kFrameTime; } set { } }
		public static float realtimeSinceStartup { get { return (float)EngineHost.Now; } }
		public static float timeSinceLevelLoad { get { return (float)(EngineHost.Now - EngineHost.mLevelLoadTime); } }
		public static int frameCount { get { return EngineHost.mFrame; } }
		public static float timeScale { get; set; } = 1f;
	}

	#endregion

	#region Screen and device

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public static class Screen
	{
		public static int width { get { return 1366; } }
		public static int height { get { return 768; } }
		public static float dpi { get { return 160f; } }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
		public static bool autorotateToPortrait { get; set; }
		public static bool autorotateToPortraitUpsideDown { get; set; }
		public static bool autorotateToLandscapeLeft { get; set; } = true;
		public static bool autorotateToLandscapeRight { get; set; } = true;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static bool fullScreen { get { return true; } set { } }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in Device"; } }
		public static string deviceName { get { return "Stand-in Device"; } }
		public static string deviceUniqueIdentifier { get { return "0123456789abcdef0123456789abcdef"; } }
		public static DeviceType deviceType { get { return DeviceType.Handheld; } }
		public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
		public static int systemMemorySize { get { return 2048; } }
		public static int processorCount { get { return 4; } }
		public static int graphicsMemorySize { get { return 512; } }
	}

	public static class Handheld
	{
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style)
		{
		}

		public static void StartActivityIndicator()
		{
		}

		public static void StopActivityIndicator()
		{
		}

		public static void Vibrate()
		{
		}
	}

	#endregion
}
