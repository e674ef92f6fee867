using System.Collections.Generic;

/// <summary>
/// The items of one model pack within one dress UI category, by item name.
/// </summary>
public class TallenorDressCategoryItemPackData
{
	public TallenorDressCategoryItemPackData(string pModelPack)
	{
		ModelPack = pModelPack;
		ItemDatas = new Dictionary<string, TallenorDressIconCategoryItemData>();
	}

	public string ModelPack { get; private set; }

	public Dictionary<string, TallenorDressIconCategoryItemData> ItemDatas { get; private set; }

	/// <summary>
	/// The slots every item of the pack covers, each at the highest layer among the items: what
	/// this cannot be worn over, no item of the pack can.
	/// </summary>
	public TallenorDressSlotItemInfo LinkedSlotItemInfo { get; private set; }

	public void AddItemData(TallenorDressIconCategoryItemData pItemData)
	{
		ItemDatas[pItemData.itemInfo.name] = pItemData;

		TallenorDressSlotItemInfo lItemSlotInfo = pItemData.linkedSlotItemInfo;
		if (LinkedSlotItemInfo == null)
		{
			LinkedSlotItemInfo = new TallenorDressSlotItemInfo();
			LinkedSlotItemInfo.AddSlotItemInfo(lItemSlotInfo);
			return;
		}

		LinkedSlotItemInfo.slotMaskCode &= lItemSlotInfo.slotMaskCode;
		for (int i = 0; i < 32; i++)
		{
			if ((LinkedSlotItemInfo.slotMaskCode & (1 << i)) == 0)
			{
				LinkedSlotItemInfo.slotLayerMaskCodes[i] = 0;
			}
			else if (lItemSlotInfo.slotLayerMaskCodes[i] > LinkedSlotItemInfo.slotLayerMaskCodes[i])
			{
				LinkedSlotItemInfo.slotLayerMaskCodes[i] = lItemSlotInfo.slotLayerMaskCodes[i];
			}
		}
	}
}
