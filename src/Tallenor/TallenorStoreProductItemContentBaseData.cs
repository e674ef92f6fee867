/// <summary>
/// What a store product gives: obtained on purchase, or again when a saved purchase is loaded.
/// </summary>
public abstract class TallenorStoreProductItemContentBaseData
{
	public abstract bool IsObtained();
	
	public abstract void Obtain(bool pIsPurchasedNew);
}
