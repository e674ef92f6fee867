// Stand-in for the other app store's billing plugin (not used by this build): requests go nowhere.
public static class AmazonIAP
{
	public static void initiateItemDataRequest(string[] pSkus)
	{
	}
	
	public static void initiatePurchaseRequest(string pSku)
	{
	}
}
