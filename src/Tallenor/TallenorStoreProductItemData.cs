/*
 * Holds a store product and records its purchase in PlayerPrefs under two keys hashed from the
 * bundle id. The second key stores a value hashed from the encryption prefix, bundle id and
 * status. Purchase writes both values and hands out the contents as newly purchased.
 * LoadPurchaseStatus hands them out again, marked not new, only when the stored status is
 * purchased and its stored value matches.
 */
using UnityEngine;

/// <summary>
/// A store product: its UI data, price and contents, and its purchase status kept in PlayerPrefs
/// with a verification value bound to the encryption prefix.
/// </summary>
public class TallenorStoreProductItemData
{
	/// <summary>
	/// Any other stored status, including 0, which PlayerPrefs.GetInt returns for a missing key,
	/// counts as not purchased.
	/// </summary>
	private const int PURCHASE_STATUS_PURCHASED = 1;
	
	private string mEncryptionPrefix;
	private TallenorStoreProductItemContentBaseData[] mContents;
	
	public TallenorStoreProductItemData(string pEncryptionPrefix, string pBundleId, string pTitle, TallenorUIWidgetData pUIData, string pUIPreviewTexture, TallenorStoreProductItemContentBaseData[] pContents)
	{
		mEncryptionPrefix = pEncryptionPrefix;
		BundleId = pBundleId;
		Title = pTitle;
		UIData = pUIData;
		UIPreviewTexture = pUIPreviewTexture;
		mContents = pContents;
		
		// Empty until set through the public setters.
		Price = string.Empty;
		CurrencySymbol = string.Empty;
	}
	
	#region Properties
	
	public string BundleId { get; private set; }
	
	// a localization key
	public string Title { get; private set; }
	
	public TallenorUIWidgetData UIData { get; private set; }
	
	public string UIPreviewTexture { get; private set; }
	
	public string Price { get; set; }
	
	public string CurrencySymbol { get; set; }
	
	public bool IsContentsObtained
	{
		get
		{
			// TrueForAll gives true for an empty contents array.
			return System.Array.TrueForAll(mContents, pContent => pContent.IsObtained());
		}
	}
	
	#endregion
	
	#region Purchase
	
	public void Purchase()
	{
		PlayerPrefs.SetInt(PurchaseStatusKey, PURCHASE_STATUS_PURCHASED);
		PlayerPrefs.SetInt(PurchaseVerificationKey, PurchaseVerificationValue(PURCHASE_STATUS_PURCHASED));
		
		// Contents are obtained only after both values are stored.
		ObtainContents(true);
	}
	
	public void LoadPurchaseStatus()
	{
		int status = PlayerPrefs.GetInt(PurchaseStatusKey);
		// An edited status or a record of another device does not match its verification value.
		if (status == PURCHASE_STATUS_PURCHASED && PlayerPrefs.GetInt(PurchaseVerificationKey) == PurchaseVerificationValue(status))
		{
			ObtainContents(false);
		}
	}
	
	private void ObtainContents(bool pIsPurchasedNew)
	{
		foreach (TallenorStoreProductItemContentBaseData content in mContents)
		{
			content.Obtain(pIsPurchasedNew);
		}
	}
	
	private string PurchaseStatusKey
	{
		get
		{
			// The hash written as decimal text, so the key depends only on the bundle id.
			return TallenorGlobalDefs.StableHashCode("store_product_purchase_status_" + BundleId).ToString();
		}
	}
	
	private string PurchaseVerificationKey
	{
		get
		{
			return TallenorGlobalDefs.StableHashCode("store_product_purchase_status_" + BundleId + "_verification").ToString();
		}
	}
	
	private int PurchaseVerificationValue(int pStatus)
	{
		// mEncryptionPrefix is included, unlike in the keys, so the same bundle id under a
		// different prefix gives a different value and the stored purchase is not loaded.
		return TallenorGlobalDefs.StableHashCode(mEncryptionPrefix + BundleId + pStatus.ToString());
	}
	
	#endregion
}
