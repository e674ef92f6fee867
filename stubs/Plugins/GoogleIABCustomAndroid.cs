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
	
	public static void Init(string pPublicKey)
	{
		PluginFrameHook.AnswerNextFrame(() => {
			Debug.Log("Billing: billing supported");
			if (billingSupportedEvent != null)
			{
				billingSupportedEvent();
			}
		});
	}
	
	public static void EnableLogging(bool pEnabled)
	{
	}
	
	public static void QueryInventory(string[] pSkus)
	{
		PluginFrameHook.AnswerNextFrame(() => {
			// plain "sku = price" lines
			Dictionary<string, string> _tPrices = new Dictionary<string, string>();
			foreach (string _tLine in File.ReadAllLines(AppContext.BaseDirectory + "stubs/billing_catalogue.txt"))
			{
				int _tIndex = _tLine.IndexOf('=');
				if (_tIndex > 0)
				{
					_tPrices[_tLine.Substring(0, _tIndex).Trim()] = _tLine.Substring(_tIndex + 1).Trim();
				}
			}
			
			List<GoogleIABCustomPurchase> _tPurchases = new List<GoogleIABCustomPurchase>();
			List<GoogleIABCustomSkuInfo> _tSkuInfos = new List<GoogleIABCustomSkuInfo>();
			foreach (string _tSku in pSkus)
			{
				GoogleIABCustomSkuInfo _tSkuInfo = new GoogleIABCustomSkuInfo();
				_tSkuInfo.sku = _tSku;
				_tSkuInfo.price = _tPrices[_tSku];
				_tSkuInfos.Add(_tSkuInfo);
				if (SkuIsPaid(_tSku))
				{
					_tPurchases.Add(PaidPurchase(_tSku));
				}
			}
			
			Debug.Log("Billing: inventory: " + _tSkuInfos.Count + " skus, " + _tPurchases.Count + " owned");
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
				Debug.Log("Billing: purchase of " + pSku + " paid");
				if (purchaseSucceededEvent != null)
				{
					purchaseSucceededEvent(PaidPurchase(pSku));
				}
			}
			else
			{
				Debug.Log("Billing: purchase of " + pSku + " unpaid");
				if (purchaseFailedEvent != null)
				{
					purchaseFailedEvent("unpaid");
				}
			}
		});
	}
	
	private static GoogleIABCustomPurchase PaidPurchase(string pSku)
	{
		GoogleIABCustomPurchase _tPurchase = new GoogleIABCustomPurchase();
		_tPurchase.sku = pSku;
		_tPurchase.purchaseState = 0;
		return _tPurchase;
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
