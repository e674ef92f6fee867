using System.Collections.Generic;

/// <summary>
/// A category of the dress panel: its button, the model categories it covers and, once the
/// catalogue is loaded, their items grouped by model pack.
/// </summary>
public abstract class TallenorUIDressCategoryData
{
	protected TallenorUIDressCategoryData(string pName, TallenorUIFrameSpriteButtonData pUIItemData, string[] pCategories)
	{
		Name = pName;
		UIItemData = pUIItemData;
		Categories = pCategories;
		CategoryItemPackDatas = new List<TallenorDressCategoryItemPackData>();
	}

	public string Name { get; private set; }

	public string[] Categories { get; private set; }

	public TallenorUIFrameSpriteButtonData UIItemData { get; private set; }

	public List<TallenorDressCategoryItemPackData> CategoryItemPackDatas { get; private set; }

	public bool ShouldShowInPanel
	{
		get
		{
			return CategoryItemPackDatas.Count > 0;
		}
	}

	/// <summary>
	/// True while an item of an unlocked pack still carries its new-unlock mark.
	/// </summary>
	public bool IsNew
	{
		get
		{
			TallenorDressAssetManager lAssetManager = TallenorDressAssetManager.SharedManager;
			foreach (TallenorDressCategoryItemPackData lPackData in CategoryItemPackDatas)
			{
				if (lAssetManager.DressModelPackIsLocked(lPackData.ModelPack))
				{
					continue;
				}

				foreach (TallenorDressIconCategoryItemData lItemData in lPackData.ItemDatas.Values)
				{
					if (lAssetManager.DressStylePackIsItemNewUnlocked(lPackData.ModelPack, lItemData.itemInfo.id))
					{
						return true;
					}
				}
			}

			return false;
		}
	}

	public bool CoversCategory(string pCategory)
	{
		return System.Array.IndexOf(Categories, pCategory) >= 0;
	}
}
