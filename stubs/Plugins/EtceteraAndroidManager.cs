// Stand-in for the device utilities plugin's event manager: the alert and album events the game listens to.
using System;

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;
	public static event Action<string> albumChooserPathSucceededEvent;
	public static event Action albumChooserCancelledEvent;
	
	// never raised here: the host answers every alert with a button
#pragma warning disable 0067
	public static event Action alertCancelledEvent;
#pragma warning restore 0067
	
	internal static void AlertButtonClicked(string pButtonTitle)
	{
		if (alertButtonClickedEvent != null)
		{
			alertButtonClickedEvent(pButtonTitle);
		}
	}
	
	// a null path cancels
	internal static void AlbumAnswered(string pPath)
	{
		if (pPath == null)
		{
			if (albumChooserCancelledEvent != null)
			{
				albumChooserCancelledEvent();
			}
		}
		else if (albumChooserPathSucceededEvent != null)
		{
			albumChooserPathSucceededEvent(pPath);
		}
	}
}
