// Stand-in for the interstitial ad network's event manager: the events the game listens to.
using UnityEngine;
using System;

namespace Chartboost
{
	public class CBManager : MonoBehaviour
	{
		public enum CBImpressionError
		{
			NoAdFound
		}
		
		public static event Action<string, CBImpressionError> didFailToLoadInterstitialEvent;
		
		// never raised here: no interstitial is shown
#pragma warning disable 0067
		public static event Action<string> didDismissInterstitialEvent;
#pragma warning restore 0067
		
		internal static void FailToLoadInterstitial(string pLocation, CBImpressionError pError)
		{
			Debug.Log("Interstitial ads: " + pLocation + " failed to load: " + pError);
			if (didFailToLoadInterstitialEvent != null)
			{
				didFailToLoadInterstitialEvent(pLocation, pError);
			}
		}
	}
}
