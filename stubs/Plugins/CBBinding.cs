// Stand-in for the interstitial ad network's binding: no ad ever loads, so the game goes on.
using UnityEngine;

namespace Chartboost
{
	public static class CBBinding
	{
		public static void init(string pAppId, string pAppSignature)
		{
			Debug.Log("Interstitial ads: started, none will load");
		}
		
		public static void destroy()
		{
		}
		
		public static void pause(bool pPaused)
		{
		}
		
		public static void showInterstitial(string pLocation)
		{
			PluginFrameHook.AnswerNextFrame(() => {
				CBManager.FailToLoadInterstitial(pLocation, CBManager.CBImpressionError.NoAdFound);
			});
		}
		
		public static bool isImpressionVisible()
		{
			return false;
		}
		
		public static void onBackPressed()
		{
		}
	}
}
