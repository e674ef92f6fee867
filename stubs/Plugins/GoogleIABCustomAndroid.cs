// Stand-in for the store billing plugin: prices from the billing catalogue; a purchase pays only for a sku a test marked paid.
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;

public class GoogleIABCustomAndroid : MonoBehaviour
{
	#region Events
	
	public static event Action billingSupportedEvent;
	public static event Action<List<GoogleIABCustomPurchase>, List<GoogleIABCustomSkuInfo>> queryInventorySucceededEvent;
	public static event Action<GoogleIABCustomPurchase> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;
	
	// never raised here: billing is supported and a query succeeds
#pragma warning disable 0067
	public static event Action<string> billingNotSupportedEvent;
	public static event Action<string> queryInventoryFailedEvent;
#pragma warning restore 0067
	
	#endregion
	
	#region Billing
	
	private static bool mLoggingEnabled;
	
	public static void Init(string pPublicKey)
	{
		PluginFrameHook.AnswerNextFrame(() => {
			Log("billing supported");
			if (billingSupportedEvent != null)
			{
				billingSupportedEvent();
			}
		});
	}
	
	public static void EnableLogging(bool pEnabled)
	{
		mLoggingEnabled = pEnabled;
	}
	
	public static void QueryInventory(string[] pSkus)
	{
		List<string> _tSkus = new List<string>(pSkus);
		PluginFrameHook.AnswerNextFrame(() => {
			Dictionary<string, string> _tCatalogue = ReadCatalogue();
			List<GoogleIABCustomPurchase> _tPurchases = new List<GoogleIABCustomPurchase>();
			List<GoogleIABCustomSkuInfo> _tSkuInfos = new List<GoogleIABCustomSkuInfo>();
			foreach (string _tSku in _tSkus)
			{
				if (_tCatalogue.ContainsKey(_tSku))
				{
					_tSkuInfos.Add(GoogleIABCustomSkuInfo.SkuInfoFromString(_tSku + "[|||]inapp[|||]" + _tCatalogue[_tSku]
						+ "[|||]" + _tSku + "[|||]" + _tSku));
				}
				if (SkuIsPaid(_tSku))
				{
					_tPurchases.Add(PaidPurchase(_tSku));
				}
			}
			
			Log("inventory: " + _tSkuInfos.Count + " skus, " + _tPurchases.Count + " owned");
			if (queryInventorySucceededEvent != null)
			{
				queryInventorySucceededEvent(_tPurchases, _tSkuInfos);
			}
		});
	}
	
	public static void PurchaseProduct(string pSku)
	{
		PluginFrameHook.AnswerNextFrame(() => {
			if (SkuIsPaid(pSku))
			{
				Log("purchase of " + pSku + " paid");
				if (purchaseSucceededEvent != null)
				{
					purchaseSucceededEvent(PaidPurchase(pSku));
				}
			}
			else
			{
				Log("purchase of " + pSku + " unpaid");
				if (purchaseFailedEvent != null)
				{
					purchaseFailedEvent("unpaid");
				}
			}
		});
	}
	
	private static GoogleIABCustomPurchase PaidPurchase(string pSku)
	{
		return GoogleIABCustomPurchase.PruchaseFromString("inapp[|||]order." + pSku + "[|||]stand-in[|||]" + pSku
			+ "[|||]0[|||]0[|||]token[|||]signature");
	}
	
	// plain "sku = price" lines
	private static Dictionary<string, string> ReadCatalogue()
	{
		Dictionary<string, string> _tCatalogue = new Dictionary<string, string>();
		string _tPath = AppContext.BaseDirectory + "stubs/billing_catalogue.txt";
		if (File.Exists(_tPath))
		{
			foreach (string _tLine in File.ReadAllLines(_tPath))
			{
				int _tIndex = _tLine.IndexOf('=');
				if (_tIndex > 0)
				{
					_tCatalogue[_tLine.Substring(0, _tIndex).Trim()] = _tLine.Substring(_tIndex + 1).Trim();
				}
			}
		}
		return _tCatalogue;
	}
	
	private static void Log(string pMessage)
	{
		if (mLoggingEnabled)
		{
			Debug.Log("Billing: " + pMessage);
		}
	}
	
	#endregion
	
	#region Test entry
	
	private static HashSet<string> mPaidSkus = new HashSet<string>();
	private static PluginFrameHook mPaidSkusHook;
	
	// Tests only: the sku's purchase succeeds and a query reports it owned, until the engine world is reset.
	public static void TestMarkSkuPaid(string pSku)
	{
		if (mPaidSkusHook == null)
		{
			// marks made in an earlier engine world are gone
			mPaidSkus.Clear();
			mPaidSkusHook = PluginFrameHook.SharedHook;
		}
		mPaidSkus.Add(pSku);
	}
	
	private static bool SkuIsPaid(string pSku)
	{
		return mPaidSkusHook != null && mPaidSkus.Contains(pSku);
	}
	
	#endregion
}
