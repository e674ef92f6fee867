// Stand-in for the store billing plugin's purchase record: sku and purchase state (0 = purchased).
public class GoogleIABCustomPurchase
{
	public string sku;
	public int purchaseState;
	
	// type[|||]orderId[|||]packageName[|||]sku[|||]purchaseTime[|||]purchaseState[|||]token[|||]signature
	public static GoogleIABCustomPurchase PruchaseFromString(string pInfo)
	{
		string[] _tParts = pInfo.Split(new string[] { "[|||]" }, System.StringSplitOptions.None);
		int _tPurchaseState;
		if (_tParts.Length < 8 || int.TryParse(_tParts[5], out _tPurchaseState) == false)
		{
			return null;
		}
		
		GoogleIABCustomPurchase _tPurchase = new GoogleIABCustomPurchase();
		_tPurchase.sku = _tParts[3];
		_tPurchase.purchaseState = _tPurchaseState;
		return _tPurchase;
	}
	
	public override string ToString()
	{
		return "purchase " + sku + " (state " + purchaseState + ")";
	}
}
