// Stand-in for the device utilities plugin's event manager: the alert and album events the game listens to.
using System;

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;
	public static event Action alertCancelledEvent;
	public static event Action<string> albumChooserPathSucceededEvent;
	public static event Action albumChooserCancelledEvent;
	
	internal static void AlertButtonClicked(string pButtonTitle)
	{
		if (alertButtonClickedEvent != null)
		{
			alertButtonClickedEvent(pButtonTitle);
		}
	}
	
	internal static void AlertCancelled()
	{
		if (alertCancelledEvent != null)
		{
			alertCancelledEvent();
		}
	}
	
	internal static void AlbumChooserPathSucceeded(string pPath)
	{
		if (albumChooserPathSucceededEvent != null)
		{
			albumChooserPathSucceededEvent(pPath);
		}
	}
	
	internal static void AlbumChooserCancelled()
	{
		if (albumChooserCancelledEvent != null)
		{
			albumChooserCancelledEvent();
		}
	}
}
