// Stand-in for the maker's embedded ad controller: fetches nothing and never displays an ad.
using UnityEngine;

namespace TallenorCommon.EmbeddedAdvertising
{
	public class TallenorAdController : MonoBehaviour
	{
		private static TallenorAdController mSharedController;
		
		public static TallenorAdController SharedController
		{
			get
			{
				if (mSharedController == null)
				{
					GameObject _tGameObject = new GameObject("Embedded Ad Controller");
					mSharedController = _tGameObject.AddComponent<TallenorAdController>();
				}
				
				return mSharedController;
			}
		}
		
		public static bool AdPaused { get; set; }
		
		public static bool AdIsDisplaying
		{
			get
			{
				return false;
			}
		}
		
		public static void InitAd(string pUrl)
		{
			Debug.Log("Embedded ads: nothing fetched from " + pUrl);
		}
		
		public static void TouchAd()
		{
		}
	}
}
