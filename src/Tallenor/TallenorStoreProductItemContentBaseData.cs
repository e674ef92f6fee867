/// <summary>
/// What a store product gives: obtained on purchase, or again when a saved purchase is loaded.
/// </summary>
public abstract class TallenorStoreProductItemContentBaseData
{
	public virtual bool IsObtained()
	{
		return false;
	}
	
	public virtual void Obtain(bool pIsPurchasedNew)
	{
	}
}
