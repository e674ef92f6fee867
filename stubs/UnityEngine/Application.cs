// Stand-in for the engine (UnityEngine): Application, Time, Screen, SystemInfo and Handheld of a simulated Android device.
using System;

namespace UnityEngine
{
	#region Enums

	public enum RuntimePlatform
	{
		OSXEditor = 0,
		WindowsEditor = 7,
		Android = 11,
	}

	public enum SystemLanguage
	{
		Chinese = 6,
		English = 10,
		Japanese = 22,
		Korean = 23,
	}

	public enum ScreenOrientation
	{
		LandscapeLeft = 3,
		LandscapeRight = 4,
	}

	public enum DeviceOrientation
	{
		LandscapeLeft = 3,
	}

	public enum AndroidActivityIndicatorStyle
	{
		Small = 2,
	}

	#endregion

	#region Application

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>
		/// Always English here; Unity reports the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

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

		public static void LoadLevel(string name)
		{
			EngineHost.LoadLevel(name);
		}

		public static void OpenURL(string url)
		{
			// Records and logs the link instead of opening it as Unity does.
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

	#region Time, Screen and device

	public static class Time
	{
		/// <summary>
		/// Time advances a fixed 1/30 s per Step, so frame 45 gives time 1.5 and deltaTime is
		/// always 1/30, whereas Unity measures real elapsed time.
		/// </summary>
		public static float time { get { return (float)EngineHost.Now; } }
		public static float deltaTime { get { return EngineHost.kFrameTime; } }
		public static int frameCount { get { return EngineHost.mFrame; } }
	}

	public static class Screen
	{
		public static int width { get { return 1366; } }
		public static int height { get { return 768; } }
		public static ScreenOrientation orientation { get { return ScreenOrientation.LandscapeLeft; } }
	}

	public static class SystemInfo
	{
		public static string deviceModel { get { return "Stand-in Device"; } }
		public static string deviceUniqueIdentifier { get { return "0123456789abcdef0123456789abcdef"; } }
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
	}

	#endregion
}
