// Stand-in for the other app store's purchase receipt (not used by this build): type, token and sku.
using System.Collections;

public class AmazonReceipt
{
	public string type;
	public string token;
	public string sku;
	
	public AmazonReceipt(Hashtable pHashtable)
	{
		type = pHashtable["type"] as string;
		token = pHashtable["token"] as string;
		sku = pHashtable["sku"] as string;
	}
}
