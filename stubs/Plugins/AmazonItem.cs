// Stand-in for the other app store's product details (not used by this build): sku and price.
using System.Collections;

public class AmazonItem
{
	public string sku;
	public string price;
	
	public AmazonItem(Hashtable pHashtable)
	{
		sku = pHashtable["sku"] as string;
		price = pHashtable["price"] as string;
	}
}
