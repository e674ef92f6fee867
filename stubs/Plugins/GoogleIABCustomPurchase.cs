// Stand-in for the store billing plugin's purchase record: sku and purchase state (0 = purchased).
public class GoogleIABCustomPurchase
{
	public string sku;
	public int purchaseState;
	
	// type[|||]orderId[|||]packageName[|||]sku[|||]purchaseTime[|||]purchaseState[|||]token[|||]signature
	public static GoogleIABCustomPurchase PruchaseFromString(string pInfo)
	{
		string[] _tParts = pInfo.Split(new string[] { "[|||]" }, System.StringSplitOptions.None);
		GoogleIABCustomPurchase _tPurchase = new GoogleIABCustomPurchase();
		_tPurchase.sku = _tParts[3];
		_tPurchase.purchaseState = int.Parse(_tParts[5]);
		return _tPurchase;
	}
	
	public override string ToString()
	{
		return "purchase " + sku + " (state " + purchaseState + ")";
	}
}
