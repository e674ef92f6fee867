/// <summary>
/// A skin: the character wears one at a time.
/// </summary>
public class TallenorDressSkinCategoryItemData : TallenorDressIconCategoryItemData
{
	public TallenorDressSkinCategoryItemData(TallenorDressItemInfo pItemInfo, TallenorAssetBundleRefData pIconPackBundleData)
		: base(pItemInfo, pIconPackBundleData, new TallenorDressSlotItemInfo())
	{
	}

	public TallenorDressItemInfo SkinItemInfo
	{
		get
		{
			return itemInfo;
		}
	}
}
