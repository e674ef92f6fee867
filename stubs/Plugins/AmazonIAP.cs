// Stand-in for the other app store's billing plugin (not used by this build): every request fails on the next frame.
public static class AmazonIAP
{
	public static void initiateItemDataRequest(string[] pSkus)
	{
		PluginFrameHook.AnswerNextFrame(() => {
			AmazonIAPManager.ItemDataRequestFailed();
		});
	}
	
	public static void initiatePurchaseRequest(string pSku)
	{
		PluginFrameHook.AnswerNextFrame(() => {
			AmazonIAPManager.PurchaseFailed("unpaid");
		});
	}
}
