// Stand-in for the install-tracking analytics plugin: logs its calls.
using UnityEngine;

public static class AppsFlyer
{
	public static void setAppsFlyerKey(string pKey)
	{
		Debug.Log("Install tracking: key " + pKey);
	}
	
	public static void trackAppLaunch()
	{
		Debug.Log("Install tracking: app launch");
	}
}
