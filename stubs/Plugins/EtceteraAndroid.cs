// Stand-in for the device utilities plugin: alerts and the album picker wait for the host's answer; toast logs; gallery and mail write files.
using UnityEngine;
using System.IO;

public static class EtceteraAndroid
{
	#region Alert
	
	// An alert or album picker belongs to the engine world of this hook; after a reset none is showing.
	private static PluginFrameHook mAlertHook;
	private static PluginFrameHook mAlbumHook;
	
	public static bool AlertIsShowing
	{
		get
		{
			return mAlertHook != null;
		}
	}
	
	public static void showAlert(string pTitle, string pMessage, string pButton)
	{
		Debug.Log("Alert: " + pTitle + " | " + pMessage + " | [" + pButton + "]");
		mAlertHook = PluginFrameHook.SharedHook;
	}
	
	public static void showAlert(string pTitle, string pMessage, string pPositiveButton, string pNegativeButton)
	{
		Debug.Log("Alert: " + pTitle + " | " + pMessage + " | [" + pPositiveButton + "] [" + pNegativeButton + "]");
		mAlertHook = PluginFrameHook.SharedHook;
	}
	
	// Host entry: the button with this title is clicked.
	public static void AnswerAlert(string pButtonTitle)
	{
		mAlertHook = null;
		Debug.Log("Alert answered: " + pButtonTitle);
		EtceteraAndroidManager.AlertButtonClicked(pButtonTitle);
	}
	
	public static void showToast(string pMessage, bool pUseShortDuration)
	{
		Debug.Log("Toast: " + pMessage);
	}
	
	#endregion
	
	#region Album
	
	public static bool AlbumIsShowing
	{
		get
		{
			return mAlbumHook != null;
		}
	}
	
	public static void promptForPictureFromAlbum(int pDesiredWidth, int pDesiredHeight, string pAlbumImageName)
	{
		Debug.Log("Album: choose a picture");
		mAlbumHook = PluginFrameHook.SharedHook;
	}
	
	// Host entry: the picture at this path is chosen; null cancels the album.
	public static void AnswerAlbum(string pPath)
	{
		mAlbumHook = null;
		Debug.Log("Album answered: " + (pPath ?? "(cancelled)"));
		EtceteraAndroidManager.AlbumAnswered(pPath);
	}
	
	public static bool saveImageToGallery(string pPath, string pTitle)
	{
		if (File.Exists(pPath) == false)
		{
			Debug.Log("Gallery: no image at " + pPath);
			return false;
		}
		
		string _tFolder = Application.persistentDataPath + "/gallery";
		Directory.CreateDirectory(_tFolder);
		File.Copy(pPath, _tFolder + "/" + pTitle + Path.GetExtension(pPath), true);
		Debug.Log("Gallery: saved " + pTitle);
		return true;
	}
	
	#endregion
	
	#region Mail
	
	public static void showEmailComposer(string pToAddress, string pSubject, string pBody, bool pIsHTML, string pAttachmentPath)
	{
		PluginOutbox.Write("mail", "To: " + pToAddress + "\nSubject: " + pSubject + "\nHTML: " + pIsHTML + "\n\n" + pBody, pAttachmentPath);
	}
	
	#endregion
}
