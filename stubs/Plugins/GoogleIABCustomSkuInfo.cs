// Stand-in for the store billing plugin's product details: sku and price.
public class GoogleIABCustomSkuInfo
{
	public string sku;
	public string price;
	
	// sku[|||]type[|||]price[|||]title[|||]description
	public static GoogleIABCustomSkuInfo SkuInfoFromString(string pInfo)
	{
		string[] _tParts = pInfo.Split(new string[] { "[|||]" }, System.StringSplitOptions.None);
		GoogleIABCustomSkuInfo _tSkuInfo = new GoogleIABCustomSkuInfo();
		_tSkuInfo.sku = _tParts[0];
		_tSkuInfo.price = _tParts[2];
		return _tSkuInfo;
	}
}
