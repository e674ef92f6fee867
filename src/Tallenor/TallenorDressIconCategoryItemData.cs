/// <summary>
/// An item shown as an icon in a dress UI category.
/// </summary>
public abstract class TallenorDressIconCategoryItemData
{
	public TallenorDressItemInfo itemInfo;
	public TallenorAssetBundleRefData linkedIconPackBundleData;
	public TallenorDressSlotItemInfo linkedSlotItemInfo;
	public ITallenorUIDressIconWidget linkedUiIconItem;

	protected TallenorDressIconCategoryItemData(TallenorDressItemInfo pItemInfo, TallenorAssetBundleRefData pIconPackBundleData, TallenorDressSlotItemInfo pSlotItemInfo)
	{
		itemInfo = pItemInfo;
		linkedIconPackBundleData = pIconPackBundleData;
		linkedSlotItemInfo = pSlotItemInfo;
	}
}
