/// <summary>
/// A style item: a model worn on the character's slots.
/// </summary>
public class TallenorDressStyleCategoryItemData : TallenorDressIconCategoryItemData
{
	public TallenorDressStyleCategoryItemData(TallenorDressItemInfo pItemInfo, TallenorAssetBundleRefData pIconPackBundleData, TallenorDressSlotItemInfo pSlotItemInfo)
		: base(pItemInfo, pIconPackBundleData, pSlotItemInfo)
	{
	}

	public TallenorDressItemInfo StyleItemInfo
	{
		get
		{
			return itemInfo;
		}
	}
}
