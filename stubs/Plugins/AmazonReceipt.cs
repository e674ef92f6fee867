// Stand-in for the other app store's purchase receipt (not used by this build): its sku.
using System.Collections;

public class AmazonReceipt
{
	public string sku;
	
	public AmazonReceipt(Hashtable pHashtable)
	{
		sku = pHashtable["sku"] as string;
	}
}
