using UnityEngine;

/// <summary>
/// A store product: its UI data, price and contents, and its purchase status kept in PlayerPrefs
/// with a verification value bound to the encryption prefix.
/// </summary>
public class TallenorStoreProductItemData
{
	private const int PURCHASE_STATUS_NONE = 0;
	private const int PURCHASE_STATUS_PURCHASED = 1;
	
	private string mEncryptionPrefix;
	private TallenorStoreProductItemContentBaseData[] mContents;
	private bool mIsPurchased;
	
	public TallenorStoreProductItemData(string pEncryptionPrefix, string pBundleId, string pTitle, TallenorUIWidgetData pUIData, string pUIPreviewTexture, TallenorStoreProductItemContentBaseData[] pContents)
	{
		mEncryptionPrefix = pEncryptionPrefix;
		BundleId = pBundleId;
		Title = pTitle;
		UIData = pUIData;
		UIPreviewTexture = pUIPreviewTexture;
		mContents = pContents;
		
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
	
	public bool IsContentsObtained {
		get {
			if (mContents != null) {
				foreach (TallenorStoreProductItemContentBaseData content in mContents) {
					if (content != null && !content.IsObtained()) {
						return false;
					}
				}
			}
			return true;
		}
	}
	
	#endregion
	
	#region Purchase
	
	public void Purchase()
	{
		mIsPurchased = true;
		SavePurchaseStatus();
		
		ObtainContents(true);
	}
	
	public void LoadPurchaseStatus()
	{
		string key = PurchaseStatusKey;
		if (!PlayerPrefs.HasKey(key)) {
			return;
		}
		
		int status = PlayerPrefs.GetInt(key);
		// An edited status or a record of another device does not match its verification value.
		if (PlayerPrefs.GetInt(PurchaseVerificationKey) != PurchaseVerificationValue(status)) {
			return;
		}
		
		mIsPurchased = (status == PURCHASE_STATUS_PURCHASED);
		if (mIsPurchased) {
			ObtainContents(false);
		}
	}
	
	private void SavePurchaseStatus()
	{
		int status = mIsPurchased ? PURCHASE_STATUS_PURCHASED : PURCHASE_STATUS_NONE;
		PlayerPrefs.SetInt(PurchaseStatusKey, status);
		PlayerPrefs.SetInt(PurchaseVerificationKey, PurchaseVerificationValue(status));
	}
	
	private void ObtainContents(bool pIsPurchasedNew)
	{
		if (mContents == null)
			return;
		
		foreach (TallenorStoreProductItemContentBaseData content in mContents) {
			if (content != null) {
				content.Obtain(pIsPurchasedNew);
			}
		}
	}
	
	private string PurchaseStatusKey {
		get {
			return TallenorGlobalDefs.StableHashCode("store_product_purchase_status_" + BundleId).ToString();
		}
	}
	
	private string PurchaseVerificationKey {
		get {
			return TallenorGlobalDefs.StableHashCode("store_product_purchase_status_" + BundleId + "_verification").ToString();
		}
	}
	
	private int PurchaseVerificationValue(int pStatus)
	{
		return TallenorGlobalDefs.StableHashCode(mEncryptionPrefix + BundleId + pStatus.ToString());
	}
	
	#endregion
}
