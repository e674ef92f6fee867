// Stand-in for the maker's common device plugin: language from the locale, sharing into the outbox, analytics sessions logged.
using UnityEngine;
using System;

public static class CocoCommonAndroid
{
	#region App
	
	public static void InitApp()
	{
	}
	
	// LC_ALL, then LANG: "en_US.UTF-8" -> "en_US"
	public static string GetCurrentLanguage()
	{
		string _tLocale = Environment.GetEnvironmentVariable("LC_ALL");
		if (string.IsNullOrEmpty(_tLocale))
		{
			_tLocale = Environment.GetEnvironmentVariable("LANG");
		}
		if (string.IsNullOrEmpty(_tLocale))
		{
			return "en_US";
		}
		
		int _tIndex = _tLocale.IndexOfAny(new char[] { '.', '@' });
		if (_tIndex >= 0)
		{
			_tLocale = _tLocale.Substring(0, _tIndex);
		}
		if (_tLocale == string.Empty || _tLocale == "C" || _tLocale == "POSIX")
		{
			return "en_US";
		}
		return _tLocale;
	}
	
	#endregion
	
	#region Share
	
	public static event Action shareContentSucceeded;
	
	// never raised here: a share always succeeds
#pragma warning disable 0067
	public static event Action shareContentCancelled;
	public static event Action<string> shareContentFailed;
#pragma warning restore 0067
	
	public static void ShareContentBySinaWeibo(string pImagePath, string pContent)
	{
		ShareContent("share_microblog", pImagePath, pContent);
	}
	
	public static void ShareContentByFacebook(string pImagePath, string pContent)
	{
		ShareContent("share_social", pImagePath, pContent);
	}
	
	private static void ShareContent(string pKind, string pImagePath, string pContent)
	{
		PluginOutbox.Write(pKind, pContent, pImagePath);
		PluginFrameHook.AnswerNextFrame(() => {
			if (shareContentSucceeded != null)
			{
				shareContentSucceeded();
			}
		});
	}
	
	#endregion
	
	#region Analytics
	
	public static void FlurryStartSession(string pApiKey)
	{
		Debug.Log("Analytics: session started");
	}
	
	public static void FlurryEndSession()
	{
		Debug.Log("Analytics: session ended");
	}
	
	#endregion
}
