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
	private const string BACKGROUND_BUNDLE_NAME = "photo_backgrounds";
	private const string PACK_UNLOCKED_KEY_PREFIX = "dress_model_pack_unlocked_";
	private const string ITEM_NEW_UNLOCKED_KEY_PREFIX = "dress_model_pack_item_new_";

	private static TallenorDressAssetManager mSharedInstance;

	private List<TallenorUIDressCategoryData> mUICategoryDatas = new List<TallenorUIDressCategoryData>();
	private Dictionary<string, TallenorDressModelPackConfigurationData> mModelPackConfigurationDatas = new Dictionary<string, TallenorDressModelPackConfigurationData>();
	private Dictionary<string, bool> mLightEffectCategoryDatas = new Dictionary<string, bool>();
	private TallenorRoleIdleAnimPlayerData mRoleAnimationPlayerData;

	private bool mCatalogueIsLoaded;
	private Dictionary<string, int> mSlotBits;
	private List<TallenorDressIconCategoryItemData> mItemDatas;
	private Dictionary<string, TallenorAssetBundleRefData> mIconPackBundleDatas;
	private Dictionary<string, TallenorDressCategoryInfo> mCategoryInfos;
	private Dictionary<string, TallenorAssetBundleAssetRefData<Texture2D>> mBackgroundBundleDatas;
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

	public void AddUICategoryData(TallenorUIDressCategoryData pUICategoryData)
	{
		if (pUICategoryData == null)
		{
			return;
		}

		// A category added again under the same name replaces the old one.
		mUICategoryDatas.RemoveAll(pData => pData.Name == pUICategoryData.Name);
		mUICategoryDatas.Add(pUICategoryData);

		if (mCatalogueIsLoaded)
		{
			LinkCategoryItemPacks(pUICategoryData);
		}
	}

	public TallenorUIDressCategoryData DressUICategoryData(string pName)
	{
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
		mModelPackConfigurationDatas = new Dictionary<string, TallenorDressModelPackConfigurationData>(pModelPackConfigurationDatas);
	}

	/// <summary>
	/// pCategoryDatas tells for each model category whether its items show their light effect (the
	/// particles their models carry) in the photo's dressed effect.
	/// </summary>
	public void InitLightEffectCategoryConfigurationDatas(Dictionary<string, bool> pCategoryDatas, HashSet<string> pMaterialCategories)
	{
		mLightEffectCategoryDatas = new Dictionary<string, bool>(pCategoryDatas);
	}

	public bool LightEffectCategoryIsEnabled(string pCategory)
	{
		bool lEnabled;
		return mLightEffectCategoryDatas.TryGetValue(pCategory, out lEnabled) && lEnabled;
	}

	public void InitRoleAnimationConfigurationDatas(TallenorRoleIdleAnimPlayerData pDressPoseAnimPlayerData)
	{
		mRoleAnimationPlayerData = pDressPoseAnimPlayerData;
	}

	/// <summary>
	/// The idle animation the dressed character plays: the dress poses.
	/// </summary>
	public TallenorRoleIdleAnimPlayerData RoleAnimationPlayerData
	{
		get
		{
			return mRoleAnimationPlayerData;
		}
	}

	#endregion

	#region Model packs

	/// <summary>
	/// Packs configured locked and packs missing from the configuration stay locked until unlocked.
	/// </summary>
	public bool DressModelPackIsLocked(string pModelPack)
	{
		TallenorDressModelPackConfigurationData lData;
		if (mModelPackConfigurationDatas.TryGetValue(pModelPack, out lData) && !lData.IsLocked)
		{
			return false;
		}

		return !ModelPackIsUnlocked(pModelPack);
	}

	/// <summary>
	/// Packs configured hidden and packs missing from the configuration stay hidden until unlocked.
	/// </summary>
	public bool DressModelPackIsHidden(string pModelPack)
	{
		TallenorDressModelPackConfigurationData lData;
		if (mModelPackConfigurationDatas.TryGetValue(pModelPack, out lData) && !lData.IsHidden)
		{
			return false;
		}

		return !ModelPackIsUnlocked(pModelPack);
	}

	/// <summary>
	/// Saves the packs as unlocked. A new purchase also marks each of their items as newly unlocked;
	/// reloading a purchase at start leaves the marks as they are.
	/// </summary>
	public void UnlockDressModelPack(string[] pModelPacks, bool pIsPurchasedNew)
	{
		if (pModelPacks == null)
		{
			return;
		}

		foreach (string lModelPack in pModelPacks)
		{
			if (string.IsNullOrEmpty(lModelPack))
			{
				continue;
			}

			PlayerPrefs.SetString(PACK_UNLOCKED_KEY_PREFIX + lModelPack, ModelPackUnlockCode(lModelPack));

			if (!pIsPurchasedNew)
			{
				continue;
			}

			LoadCatalogueDatas();
			foreach (TallenorDressIconCategoryItemData lItemData in mItemDatas)
			{
				if (lItemData.itemInfo.modelPack == lModelPack && lItemData is TallenorDressStyleCategoryItemData)
				{
					PlayerPrefs.SetInt(ItemNewUnlockedKey(lModelPack, lItemData.itemInfo.id), 1);
				}
			}
		}
	}

	public bool DressStylePackIsItemNewUnlocked(string pIconPackInfo, int pItemId)
	{
		return PlayerPrefs.GetInt(ItemNewUnlockedKey(pIconPackInfo, pItemId)) != 0;
	}

	public void DressStylePackCancelNewUnlockFlag(string pIconPackInfo, int pItemId)
	{
		string lKey = ItemNewUnlockedKey(pIconPackInfo, pItemId);
		if (PlayerPrefs.HasKey(lKey))
		{
			PlayerPrefs.DeleteKey(lKey);
		}
	}

	private bool ModelPackIsUnlocked(string pModelPack)
	{
		return PlayerPrefs.GetString(PACK_UNLOCKED_KEY_PREFIX + pModelPack) == ModelPackUnlockCode(pModelPack);
	}

	private string ItemNewUnlockedKey(string pModelPack, int pItemId)
	{
		return ITEM_NEW_UNLOCKED_KEY_PREFIX + pModelPack + "_" + pItemId;
	}

	/// <summary>
	/// The saved unlock value ties the pack to the device, so a value copied from elsewhere does
	/// not unlock it.
	/// </summary>
	private string ModelPackUnlockCode(string pModelPack)
	{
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

		mSlotBits = new Dictionary<string, int>();
		mItemDatas = new List<TallenorDressIconCategoryItemData>();
		mIconPackBundleDatas = new Dictionary<string, TallenorAssetBundleRefData>();
		mCategoryInfos = new Dictionary<string, TallenorDressCategoryInfo>();
		mBackgroundBundleDatas = new Dictionary<string, TallenorAssetBundleAssetRefData<Texture2D>>();
		mBackgroundPreferredPacks = new Dictionary<string, string[]>();

		TextAsset lCatalogue = Resources.Load(CATALOGUE_RESOURCE_NAME, typeof(TextAsset)) as TextAsset;
		if (lCatalogue == null || string.IsNullOrEmpty(lCatalogue.text))
		{
			Debug.LogError("Dress catalogue is missing: " + CATALOGUE_RESOURCE_NAME);
		}
		else
		{
			foreach (string lLine in lCatalogue.text.Split('\n'))
			{
				string lTrimmedLine = lLine.Trim();
				if (lTrimmedLine.Length <= 0 || lTrimmedLine.StartsWith("#"))
				{
					continue;
				}

				string[] lFields = lTrimmedLine.Split('|');
				for (int i = 0; i < lFields.Length; i++)
				{
					lFields[i] = lFields[i].Trim();
				}

				if (!ParseCatalogueLine(lFields))
				{
					Debug.LogWarning("Dress catalogue line skipped: " + lTrimmedLine);
				}
			}
		}

		mCatalogueIsLoaded = true;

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

		TallenorDressCategoryInfo lInfo;
		if (pCategory == null || !mCategoryInfos.TryGetValue(pCategory, out lInfo))
		{
			return new TallenorDressCategoryInfo();
		}

		return lInfo;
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
	/// The backgrounds that prefer one of the given model packs, in catalogue order.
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

	private bool ParseCatalogueLine(string[] pFields)
	{
		switch (pFields[0])
		{
		case "slot":
			int lBit;
			if (pFields.Length < 3 || !int.TryParse(pFields[2], out lBit) || lBit < 0 || lBit > 31)
			{
				return false;
			}
			mSlotBits[pFields[1]] = lBit;
			return true;

		case "item":
		case "skin":
			return ParseItemLine(pFields);

		case "focus":
			if (pFields.Length < 5)
			{
				return false;
			}
			string[] lPos = pFields[2].Split(',');
			float lX, lY, lZ, lScale, lAngle;
			if (lPos.Length != 3 || !ParseFloat(lPos[0], out lX) || !ParseFloat(lPos[1], out lY) || !ParseFloat(lPos[2], out lZ)
				|| !ParseFloat(pFields[3], out lScale) || !ParseFloat(pFields[4], out lAngle))
			{
				return false;
			}
			TallenorDressCategoryInfo lInfo = new TallenorDressCategoryInfo();
			lInfo.focusPos = new Vector3(lX, lY, lZ);
			lInfo.focusScale = lScale;
			lInfo.focusAngle = lAngle;
			mCategoryInfos[pFields[1]] = lInfo;
			return true;

		case "background":
			if (pFields.Length < 3 || pFields[1].Length <= 0)
			{
				return false;
			}
			mBackgroundBundleDatas[pFields[1]] = new TallenorAssetBundleAssetRefData<Texture2D>(BACKGROUND_BUNDLE_NAME, pFields[1]);
			mBackgroundPreferredPacks[pFields[1]] = pFields[2] == "-" ? new string[0] : SplitList(pFields[2]);
			return true;
		}

		return false;
	}

	private bool ParseItemLine(string[] pFields)
	{
		// kind | model pack | model category | name | icon | icon atlas | slots | basic
		if (pFields.Length < 8)
		{
			return false;
		}

		TallenorDressSlotItemInfo lSlotInfo = new TallenorDressSlotItemInfo();
		if (pFields[6] != "-")
		{
			foreach (string lSlot in SplitList(pFields[6]))
			{
				string[] lSlotParts = lSlot.Split(':');
				int lBit;
				byte lLayer;
				if (lSlotParts.Length != 2 || !mSlotBits.TryGetValue(lSlotParts[0].Trim(), out lBit)
					|| !byte.TryParse(lSlotParts[1].Trim(), out lLayer) || lLayer == 0)
				{
					return false;
				}
				lSlotInfo.slotMaskCode |= 1 << lBit;
				lSlotInfo.slotLayerMaskCodes[lBit] = lLayer;
			}
		}

		TallenorDressItemInfo lItemInfo = new TallenorDressItemInfo();
		lItemInfo.modelPack = pFields[1];
		lItemInfo.category = pFields[2];
		lItemInfo.name = pFields[3];
		lItemInfo.icon = pFields[4];
		lItemInfo.iconInUiAtlas = pFields[5];
		lItemInfo.isBasic = pFields[7] == "basic";
		if (mItemDatas.Exists(pData => pData.itemInfo.name == lItemInfo.name))
		{
			return false;
		}
		lItemInfo.id = mItemDatas.FindAll(pData => pData.itemInfo.modelPack == lItemInfo.modelPack).Count + 1;

		TallenorAssetBundleRefData lIconPackBundleData;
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

		return true;
	}

	/// <summary>
	/// Groups the catalogue items of the category's model categories by model pack, in catalogue
	/// order. Skins go to skin categories only, style items to style categories only.
	/// </summary>
	private void LinkCategoryItemPacks(TallenorUIDressCategoryData pUICategoryData)
	{
		pUICategoryData.CategoryItemPackDatas.Clear();

		bool lIsSkinCategory = pUICategoryData is TallenorUIDressSkinCategoryData;
		foreach (TallenorDressIconCategoryItemData lItemData in mItemDatas)
		{
			if ((lItemData is TallenorDressSkinCategoryItemData) != lIsSkinCategory
				|| !pUICategoryData.CoversCategory(lItemData.itemInfo.category))
			{
				continue;
			}

			TallenorDressCategoryItemPackData lPackData = pUICategoryData.CategoryItemPackDatas.Find(pData => pData.ModelPack == lItemData.itemInfo.modelPack);
			if (lPackData == null)
			{
				lPackData = new TallenorDressCategoryItemPackData(lItemData.itemInfo.modelPack);
				pUICategoryData.CategoryItemPackDatas.Add(lPackData);
			}
			lPackData.AddItemData(lItemData);
		}
	}

	private static string[] SplitList(string pText)
	{
		string[] lParts = pText.Split(',');
		for (int i = 0; i < lParts.Length; i++)
		{
			lParts[i] = lParts[i].Trim();
		}

		return lParts;
	}

	private static bool ParseFloat(string pText, out float pValue)
	{
		return float.TryParse(pText.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out pValue);
	}

	#endregion
}
