/*
 * Holds the dress data in a lazily created shared instance: UI categories registered by callers,
 * the model pack configuration, and a catalogue parsed from a pipe-separated text resource on
 * first use. Every catalogue accessor calls LoadCatalogueDatas, which runs once, builds slot bits,
 * items, icon packs, focus infos and backgrounds, then links each registered UI category to its
 * items grouped by model pack. Pack unlocks and new-item flags live in PlayerPrefs. An unlock is
 * stored as a hash of the device UUID and the pack name, and a pack counts as unlocked only while
 * the stored value matches.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// The dress data: UI categories, model pack locks, and the catalogue of items, skins, category
/// focus and photo backgrounds read from Resources/dress_catalogue.txt.
/// </summary>
public class TallenorDressAssetManager
{
	private const string CATALOGUE_RESOURCE_NAME = "dress_catalogue";
	private const string PACK_UNLOCKED_KEY_PREFIX = "dress_model_pack_unlocked_";
	private const string ITEM_NEW_UNLOCKED_KEY_PREFIX = "dress_model_pack_item_new_";

	/// <summary>
	/// Created on the first read of SharedManager and kept from then on.
	/// </summary>
	private static TallenorDressAssetManager mSharedInstance;

	private List<TallenorUIDressCategoryData> mUICategoryDatas = new List<TallenorUIDressCategoryData>();
	private Dictionary<string, TallenorDressModelPackConfigurationData> mModelPackConfigurationDatas = new Dictionary<string, TallenorDressModelPackConfigurationData>();
	private TallenorRoleIdleAnimPlayerData mRoleAnimationPlayerData;

	/// <summary>
	/// Makes LoadCatalogueDatas parse only once; the maps below stay null until then.
	/// </summary>
	private bool mCatalogueIsLoaded;
	/// <summary>
	/// Slot name to bit index, from slot lines; each slot an item uses sets 1 &lt;&lt; bit in its
	/// mask.
	/// </summary>
	private Dictionary<string, int> mSlotBits;
	private List<TallenorDressIconCategoryItemData> mItemDatas;
	private Dictionary<string, TallenorAssetBundleRefData> mIconPackBundleDatas;
	private Dictionary<string, TallenorDressCategoryInfo> mCategoryInfos;
	private Dictionary<string, TallenorAssetBundleAssetRefData<Texture2D>> mBackgroundBundleDatas;
	/// <summary>
	/// Background name to the model packs it prefers, empty when the catalogue gives "-".
	/// </summary>
	private Dictionary<string, string[]> mBackgroundPreferredPacks;

	#region Shared manager

	public static TallenorDressAssetManager SharedManager
	{
		get
		{
			if (mSharedInstance == null)
			{
				mSharedInstance = new TallenorDressAssetManager();
			}

			return mSharedInstance;
		}
	}

	#endregion

	#region Configurations

	// the categories are added before the catalogue loads, which links their items
	public void AddUICategoryData(TallenorUIDressCategoryData pUICategoryData)
	{
		mUICategoryDatas.Add(pUICategoryData);
	}

	public TallenorUIDressCategoryData DressUICategoryData(string pName)
	{
		// Linear search; returns null when no category has that name.
		return mUICategoryDatas.Find(pData => pData.Name == pName);
	}

	public List<TallenorUIDressCategoryData> UICategoryDatas
	{
		get
		{
			return mUICategoryDatas;
		}
	}

	public void InitConfigurationDatas(Dictionary<string, TallenorDressModelPackConfigurationData> pModelPackConfigurationDatas)
	{
		// Replaces the whole map rather than merging into it.
		mModelPackConfigurationDatas = pModelPackConfigurationDatas;
	}

	// every category is configured without light effects, so nothing is kept
	public void InitLightEffectCategoryConfigurationDatas(Dictionary<string, bool> pCategoryDatas, HashSet<string> pMaterialCategories)
	{
	}

	public void InitRoleAnimationConfigurationDatas(TallenorRoleIdleAnimPlayerData pDressPoseAnimPlayerData)
	{
		mRoleAnimationPlayerData = pDressPoseAnimPlayerData;
	}

	public TallenorRoleIdleAnimPlayerData RoleAnimationPlayerData
	{
		get
		{
			return mRoleAnimationPlayerData;
		}
	}

	#endregion

	#region Model packs

	// packs configured locked and packs missing from the configuration stay locked until unlocked
	public bool DressModelPackIsLocked(string pModelPack)
	{
		return ModelPackFlagHolds(pModelPack, pData => pData.IsLocked);
	}

	// the same for hidden packs
	public bool DressModelPackIsHidden(string pModelPack)
	{
		return ModelPackFlagHolds(pModelPack, pData => pData.IsHidden);
	}

	/// <summary>
	/// The flag is clear only when the pack is configured and its flag is false; otherwise the
	/// answer is whether the pack lacks a valid unlock. Example: a configured pack with IsLocked
	/// false is never locked, while an unconfigured pack is locked until UnlockDressModelPack
	/// stores its code.
	/// </summary>
	private bool ModelPackFlagHolds(string pModelPack, System.Predicate<TallenorDressModelPackConfigurationData> pFlag)
	{
		TallenorDressModelPackConfigurationData lData;
		if (mModelPackConfigurationDatas.TryGetValue(pModelPack, out lData) && !pFlag(lData))
		{
			return false;
		}

		return !ModelPackIsUnlocked(pModelPack);
	}

	// a new purchase also marks the packs' items as newly unlocked
	public void UnlockDressModelPack(string[] pModelPacks, bool pIsPurchasedNew)
	{
		foreach (string lModelPack in pModelPacks)
		{
			// Stores the pack's device-bound code, which ModelPackIsUnlocked compares against
			// later.
			PlayerPrefs.SetString(PACK_UNLOCKED_KEY_PREFIX + lModelPack, ModelPackUnlockCode(lModelPack));

			if (!pIsPurchasedNew)
			{
				continue;
			}

			// Loads the catalogue if needed so that mItemDatas is filled before the scan.
			LoadCatalogueDatas();
			foreach (TallenorDressIconCategoryItemData lItemData in mItemDatas)
			{
				// Only style items get the new flag; skins are skipped.
				if (lItemData.itemInfo.modelPack == lModelPack && lItemData is TallenorDressStyleCategoryItemData)
				{
					PlayerPrefs.SetInt(ItemNewUnlockedKey(lModelPack, lItemData.itemInfo.id), 1);
				}
			}
		}
	}

	public bool DressStylePackIsItemNewUnlocked(string pIconPackInfo, int pItemId)
	{
		// GetInt returns 0 for a missing key, so an item that was never flagged reads as not new.
		return PlayerPrefs.GetInt(ItemNewUnlockedKey(pIconPackInfo, pItemId)) != 0;
	}

	public void DressStylePackCancelNewUnlockFlag(string pIconPackInfo, int pItemId)
	{
		PlayerPrefs.DeleteKey(ItemNewUnlockedKey(pIconPackInfo, pItemId));
	}

	private bool ModelPackIsUnlocked(string pModelPack)
	{
		// A missing key, or a value saved on another device, does not match, so the pack reads as
		// locked.
		return PlayerPrefs.GetString(PACK_UNLOCKED_KEY_PREFIX + pModelPack) == ModelPackUnlockCode(pModelPack);
	}

	private string ItemNewUnlockedKey(string pModelPack, int pItemId)
	{
		// Example: pack "pack1" and item 3 give dress_model_pack_item_new_pack1_3.
		return ITEM_NEW_UNLOCKED_KEY_PREFIX + pModelPack + "_" + pItemId;
	}

	// ties the saved unlock to the device
	private string ModelPackUnlockCode(string pModelPack)
	{
		// Formats the hash as lowercase hexadecimal, padded to at least eight digits.
		return TallenorGlobalDefs.StableHashCode(TallenorPlatformSpecialSettings.UUID + "_" + pModelPack).ToString("x8");
	}

	#endregion

	#region Catalogue

	public bool CatalogueIsLoaded
	{
		get
		{
			return mCatalogueIsLoaded;
		}
	}

	public void LoadCatalogueDatas()
	{
		if (mCatalogueIsLoaded)
		{
			return;
		}

		// The maps are created fresh here, so the fields are null before the first load.
		mSlotBits = new Dictionary<string, int>();
		mItemDatas = new List<TallenorDressIconCategoryItemData>();
		mIconPackBundleDatas = new Dictionary<string, TallenorAssetBundleRefData>();
		mCategoryInfos = new Dictionary<string, TallenorDressCategoryInfo>();
		mBackgroundBundleDatas = new Dictionary<string, TallenorAssetBundleAssetRefData<Texture2D>>();
		mBackgroundPreferredPacks = new Dictionary<string, string[]>();

		TextAsset lCatalogue = Resources.Load(CATALOGUE_RESOURCE_NAME, typeof(TextAsset)) as TextAsset;
		// Splits on '\n' only; SplitList trims every field, which also drops a trailing '\r'.
		foreach (string lLine in lCatalogue.text.Split('\n'))
		{
			// comment and empty lines match no kind
			string[] lFields = SplitList(lLine, '|');
			switch (lFields[0])
			{
			case "slot":
				// slot | name | bit. Slot lines must come before the items that use them, because
				// AddItemData looks the name up and throws if it is absent; a repeated name keeps
				// the last bit.
				mSlotBits[lFields[1]] = int.Parse(lFields[2]);
				break;

			case "item":
			case "skin":
				AddItemData(lFields);
				break;

			case "focus":
				// focus | category | x,y,z | scale | angle; a later line for the same category
				// replaces the earlier one.
				string[] lPos = SplitList(lFields[2], ',');
				TallenorDressCategoryInfo lInfo = new TallenorDressCategoryInfo();
				lInfo.focusPos = new Vector3(ParseFloat(lPos[0]), ParseFloat(lPos[1]), ParseFloat(lPos[2]));
				lInfo.focusScale = ParseFloat(lFields[3]);
				lInfo.focusAngle = ParseFloat(lFields[4]);
				mCategoryInfos[lFields[1]] = lInfo;
				break;

			case "background":
				// background | name | packs or "-"; the name is also the resource path the texture
				// loads from.
				mBackgroundBundleDatas[lFields[1]] = new TallenorAssetBundleAssetRefData<Texture2D>(lFields[1]);
				mBackgroundPreferredPacks[lFields[1]] = (lFields[2] == "-") ? new string[0] : SplitList(lFields[2], ',');
				break;
			}
		}

		mCatalogueIsLoaded = true;

		// Links only the categories registered so far; a category added later gets no items from
		// here.
		foreach (TallenorUIDressCategoryData lUICategoryData in mUICategoryDatas)
		{
			LinkCategoryItemPacks(lUICategoryData);
		}
	}

	public List<TallenorDressIconCategoryItemData> ItemDatas
	{
		get
		{
			LoadCatalogueDatas();
			return mItemDatas;
		}
	}

	public TallenorDressCategoryInfo GetDressCategoryInfo(string pCategory)
	{
		LoadCatalogueDatas();
		// Throws KeyNotFoundException for a category without a focus line.
		return mCategoryInfos[pCategory];
	}

	public Dictionary<string, TallenorAssetBundleAssetRefData<Texture2D>> BackgroundBundleDatas
	{
		get
		{
			LoadCatalogueDatas();
			return mBackgroundBundleDatas;
		}
	}

	/// <summary>
	/// Returns each background whose preferred packs include any of pModelPacks, once each because
	/// of the break, in dictionary enumeration order.
	/// </summary>
	public List<string> BackgroundNamesPreferringPacks(ICollection<string> pModelPacks)
	{
		LoadCatalogueDatas();

		List<string> lNames = new List<string>();
		foreach (KeyValuePair<string, string[]> lPair in mBackgroundPreferredPacks)
		{
			foreach (string lModelPack in lPair.Value)
			{
				if (pModelPacks.Contains(lModelPack))
				{
					lNames.Add(lPair.Key);
					break;
				}
			}
		}

		return lNames;
	}

	// kind | model pack | model category | name | icon | icon atlas | slots | basic
	private void AddItemData(string[] pFields)
	{
		TallenorDressSlotItemInfo lSlotInfo = new TallenorDressSlotItemInfo();
		// "-" means the item uses no slots, so its mask stays zero.
		if (pFields[6] != "-")
		{
			foreach (string lSlot in SplitList(pFields[6], ','))
			{
				string[] lSlotParts = SplitList(lSlot, ':');
				int lBit = mSlotBits[lSlotParts[0]];
				// Example: slots "a:2,b:0" with a at bit 1 and b at bit 4 give mask 2 + 16 = 18,
				// layer 2 at index 1 and layer 0 at index 4.
				lSlotInfo.slotMaskCode |= 1 << lBit;
				lSlotInfo.slotLayerMaskCodes[lBit] = byte.Parse(lSlotParts[1]);
			}
		}

		TallenorDressItemInfo lItemInfo = new TallenorDressItemInfo();
		lItemInfo.modelPack = pFields[1];
		lItemInfo.category = pFields[2];
		lItemInfo.name = pFields[3];
		lItemInfo.icon = pFields[4];
		lItemInfo.iconInUiAtlas = pFields[5];
		// An item line needs all eight fields or indexing throws; any value other than "basic"
		// leaves the item non-basic.
		lItemInfo.isBasic = pFields[7] == "basic";
		// Ids count from 1 within each model pack in catalogue order, with skins and styles
		// sharing the count. Example: the third line of pack A gets 3, whatever lines of other
		// packs came between.
		lItemInfo.id = mItemDatas.FindAll(pData => pData.itemInfo.modelPack == lItemInfo.modelPack).Count + 1;

		TallenorAssetBundleRefData lIconPackBundleData;
		// One icon pack per model pack, shared by all of that pack's items.
		if (!mIconPackBundleDatas.TryGetValue(lItemInfo.modelPack, out lIconPackBundleData))
		{
			lIconPackBundleData = new TallenorAssetBundleRefData(lItemInfo.modelPack);
			mIconPackBundleDatas.Add(lItemInfo.modelPack, lIconPackBundleData);
		}

		if (pFields[0] == "skin")
		{
			mItemDatas.Add(new TallenorDressSkinCategoryItemData(lItemInfo, lIconPackBundleData));
		}
		else
		{
			mItemDatas.Add(new TallenorDressStyleCategoryItemData(lItemInfo, lIconPackBundleData, lSlotInfo));
		}
	}

	// groups the items of the category's model categories by model pack; skins go to skin categories only
	private void LinkCategoryItemPacks(TallenorUIDressCategoryData pUICategoryData)
	{
		// Cleared first so that relinking does not duplicate packs or items.
		pUICategoryData.CategoryItemPackDatas.Clear();

		bool lIsSkinCategory = pUICategoryData is TallenorUIDressSkinCategoryData;
		foreach (TallenorDressIconCategoryItemData lItemData in mItemDatas)
		{
			if ((lItemData is TallenorDressSkinCategoryItemData) != lIsSkinCategory
				|| !pUICategoryData.CoversCategory(lItemData.itemInfo.category))
			{
				continue;
			}

			// Pack groups follow the order in which each pack's first matching item appears in the
			// catalogue.
			TallenorDressCategoryItemPackData lPackData = pUICategoryData.CategoryItemPackDatas.Find(pData => pData.ModelPack == lItemData.itemInfo.modelPack);
			if (lPackData == null)
			{
				lPackData = new TallenorDressCategoryItemPackData(lItemData.itemInfo.modelPack);
				pUICategoryData.CategoryItemPackDatas.Add(lPackData);
			}
			lPackData.AddItemData(lItemData);
		}
	}

	private static string[] SplitList(string pText, char pSeparator)
	{
		// Every part is trimmed, so " a , b " yields "a" and "b".
		string[] lParts = pText.Split(pSeparator);
		for (int i = 0; i < lParts.Length; i++)
		{
			lParts[i] = lParts[i].Trim();
		}

		return lParts;
	}

	private static float ParseFloat(string pText)
	{
		// The invariant culture keeps "1.5" parsing the same on devices whose locale uses a comma
		// as the decimal point.
		return float.Parse(pText, NumberStyles.Float, CultureInfo.InvariantCulture);
	}

	#endregion
}
