using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Dresses a character: prepares style items and skins (loading their models by item name), then
/// puts them on as instances under the character, named after the item, with their skins bound to
/// the character's bones. Keeps what each dressed character wears.
/// </summary>
public class TallenorDressController : MonoBehaviour
{
	private static TallenorDressController mSharedController;

	private Dictionary<Transform, TallenorDressCharacterData> mCharacterDatas = new Dictionary<Transform, TallenorDressCharacterData>();
	private TallenorDressCharacterData mCurrCharacterData;

	private List<TallenorDressStyleCategoryItemData> mWillAddedStyleItems = new List<TallenorDressStyleCategoryItemData>();
	private List<string> mWillRemovedStyleItems = new List<string>();
	private TallenorDressSkinCategoryItemData mWillSwitchSkinItem;
	private Dictionary<string, GameObject> mWillUsedModels = new Dictionary<string, GameObject>();

	private bool mBasicDressIsPrepared;
	private bool mDressSoundEffectDisabled;

	#region Shared controller

	public static TallenorDressController SharedController
	{
		get
		{
			if (mSharedController == null)
			{
				GameObject lControllerObject = new GameObject("TallenorDressController");
				DontDestroyOnLoad(lControllerObject);
				mSharedController = lControllerObject.AddComponent<TallenorDressController>();
			}

			return mSharedController;
		}
	}

	#endregion

	#region Preparation

	public void PrepareDressDatas()
	{
		TallenorDressAssetManager.SharedManager.LoadCatalogueDatas();
	}

	public bool AllsDressDataPrepareIsReady
	{
		get
		{
			return TallenorDressAssetManager.SharedManager.CatalogueIsLoaded;
		}
	}

	public void SetDressCharacter(Transform pCharacter, string pRootBoneName)
	{
		if (pCharacter == null)
		{
			mCurrCharacterData = null;
			return;
		}

		if (mCharacterDatas.TryGetValue(pCharacter, out mCurrCharacterData))
		{
			mCurrCharacterData.FindRootBone(pRootBoneName);
			return;
		}

		mCurrCharacterData = new TallenorDressCharacterData(pCharacter, pRootBoneName);
		mCharacterDatas.Add(pCharacter, mCurrCharacterData);
	}

	/// <summary>
	/// Prepares the basic dress: the catalogue items marked basic and the basic skin.
	/// </summary>
	public void PrepareBasicDress()
	{
		foreach (TallenorDressIconCategoryItemData lItemData in TallenorDressAssetManager.SharedManager.ItemDatas)
		{
			if (!lItemData.itemInfo.isBasic)
			{
				continue;
			}

			if (lItemData is TallenorDressStyleCategoryItemData)
			{
				PrepareAddStyleItem(lItemData.itemInfo.name, (TallenorDressStyleCategoryItemData)lItemData);
			}
			else if (lItemData is TallenorDressSkinCategoryItemData)
			{
				PrepareSwitchSkin((TallenorDressSkinCategoryItemData)lItemData);
			}
		}

		mBasicDressIsPrepared = true;
	}

	public bool AllBasicDressPrepareIsReady
	{
		get
		{
			return mBasicDressIsPrepared && AllWillAddedStyleItemsIsReady && AllWillSwitchSkinItemsIsReady;
		}
	}

	public void PrepareAddStyleItem(string pName, TallenorDressStyleCategoryItemData pItemData)
	{
		if (pItemData == null)
		{
			return;
		}

		mWillRemovedStyleItems.Remove(pName);
		mWillAddedStyleItems.RemoveAll(pData => pData.itemInfo.name == pName);
		mWillAddedStyleItems.Add(pItemData);
		LoadModel(pName);
	}

	public void PrepareRemoveStyleItem(string pName, TallenorDressStyleCategoryItemData pItemData)
	{
		mWillAddedStyleItems.RemoveAll(pData => pData.itemInfo.name == pName);
		if (!mWillRemovedStyleItems.Contains(pName))
		{
			mWillRemovedStyleItems.Add(pName);
		}
	}

	/// <summary>
	/// Prepares taking off every worn item of the UI category's model categories.
	/// </summary>
	public void PrepareRemoveStyleItemsByUICategory(TallenorUIDressCategoryData pUICategoryData)
	{
		if (pUICategoryData == null)
		{
			return;
		}

		mWillAddedStyleItems.RemoveAll(pData => pUICategoryData.CoversCategory(pData.itemInfo.category));

		if (mCurrCharacterData == null)
		{
			return;
		}

		foreach (string lName in mCurrCharacterData.StyleItemNames)
		{
			TallenorDressStyleCategoryItemData lItemData = mCurrCharacterData.StyleItemDatas[lName];
			if (pUICategoryData.CoversCategory(lItemData.itemInfo.category))
			{
				PrepareRemoveStyleItem(lName, lItemData);
			}
		}
	}

	/// <summary>
	/// Prepares a random outfit from the unlocked packs, or from the locked ones (the unlocked ones
	/// when nothing is locked any more): one item of each style category, shuffled, leaving out
	/// what conflicts with the items already picked. Hidden packs are never used.
	/// </summary>
	public void PrepareRandomStyleItems(bool pUnlocked)
	{
		TallenorDressAssetManager lAssetManager = TallenorDressAssetManager.SharedManager;

		List<TallenorUIDressCategoryData> lUICategoryDatas = lAssetManager.UICategoryDatas.FindAll(pData => pData is TallenorUIDressStyleCategoryData);
		for (int i = lUICategoryDatas.Count - 1; i > 0; i--)
		{
			int lIndex = Random.Range(0, i + 1);
			TallenorUIDressCategoryData lTemp = lUICategoryDatas[i];
			lUICategoryDatas[i] = lUICategoryDatas[lIndex];
			lUICategoryDatas[lIndex] = lTemp;
		}

		if (!pUnlocked && !lUICategoryDatas.Exists(pData => RandomCandidateItemDatas(pData, false).Count > 0))
		{
			pUnlocked = true;
		}

		List<TallenorDressStyleCategoryItemData> lPickedItemDatas = new List<TallenorDressStyleCategoryItemData>();
		foreach (TallenorUIDressCategoryData lUICategoryData in lUICategoryDatas)
		{
			List<TallenorDressStyleCategoryItemData> lCandidates = RandomCandidateItemDatas(lUICategoryData, pUnlocked);
			if (lCandidates.Count <= 0)
			{
				continue;
			}

			TallenorDressStyleCategoryItemData lItemData = lCandidates[Random.Range(0, lCandidates.Count)];
			if (lPickedItemDatas.Exists(pData => SlotsConflict(pData.linkedSlotItemInfo, lItemData.linkedSlotItemInfo)))
			{
				continue;
			}

			lPickedItemDatas.Add(lItemData);
			PrepareAddStyleItem(lItemData.itemInfo.name, lItemData);
		}
	}

	public bool AllWillAddedStyleItemsIsReady
	{
		get
		{
			return mWillAddedStyleItems.TrueForAll(pData => mWillUsedModels.ContainsKey(pData.itemInfo.name));
		}
	}

	public void PrepareSwitchSkin(TallenorDressSkinCategoryItemData pSkinItemData)
	{
		mWillSwitchSkinItem = pSkinItemData;
		if (pSkinItemData != null)
		{
			LoadModel(pSkinItemData.itemInfo.name);
		}
	}

	public bool AllWillSwitchSkinItemsIsReady
	{
		get
		{
			return mWillSwitchSkinItem == null || mWillUsedModels.ContainsKey(mWillSwitchSkinItem.itemInfo.name);
		}
	}

	public bool UiCategoryIconUiAtlasesIsReady(TallenorUIDressCategoryData pUICategoryData)
	{
		// The icon atlases load when the icons use them.
		return pUICategoryData != null;
	}

	private void LoadModel(string pName)
	{
		if (!mWillUsedModels.ContainsKey(pName))
		{
			mWillUsedModels.Add(pName, Resources.Load(pName, typeof(GameObject)) as GameObject);
		}
	}

	private List<TallenorDressStyleCategoryItemData> RandomCandidateItemDatas(TallenorUIDressCategoryData pUICategoryData, bool pUnlocked)
	{
		TallenorDressAssetManager lAssetManager = TallenorDressAssetManager.SharedManager;

		List<TallenorDressStyleCategoryItemData> lCandidates = new List<TallenorDressStyleCategoryItemData>();
		foreach (TallenorDressCategoryItemPackData lPackData in pUICategoryData.CategoryItemPackDatas)
		{
			if (lAssetManager.DressModelPackIsHidden(lPackData.ModelPack)
				|| lAssetManager.DressModelPackIsLocked(lPackData.ModelPack) == pUnlocked)
			{
				continue;
			}

			foreach (TallenorDressIconCategoryItemData lItemData in lPackData.ItemDatas.Values)
			{
				if (lItemData is TallenorDressStyleCategoryItemData)
				{
					lCandidates.Add((TallenorDressStyleCategoryItemData)lItemData);
				}
			}
		}

		return lCandidates;
	}

	#endregion

	#region Dressing

	/// <summary>
	/// Applies the prepared removals, additions and skin switch to the current character. An added
	/// item takes off the worn items it conflicts with when pTakeOffConflictedItems is set.
	/// pResetIdleAnimation starts the character's idle player on the dress poses; pPlayDressAnimation
	/// lets it play a pose when something was put on or taken off.
	/// </summary>
	public void UpdateStyleItems(bool pPlayDressAnimation, bool pResetIdleAnimation, bool pTakeOffConflictedItems)
	{
		if (mCurrCharacterData == null)
		{
			return;
		}

		bool lIsChanged = false;

		foreach (string lName in mWillRemovedStyleItems)
		{
			lIsChanged |= TakeOffStyleItem(lName);
		}
		mWillRemovedStyleItems.Clear();

		foreach (TallenorDressStyleCategoryItemData lItemData in mWillAddedStyleItems)
		{
			lIsChanged |= WearStyleItem(lItemData, pTakeOffConflictedItems);
		}
		mWillAddedStyleItems.Clear();

		if (mWillSwitchSkinItem != null)
		{
			UpdateDressSkin();
		}

		mWillUsedModels.Clear();

		TallenorRoleIdleAnimationPlayer lAnimPlayer = mCurrCharacterData.Character.GetComponent<TallenorRoleIdleAnimationPlayer>();
		if (lAnimPlayer == null)
		{
			return;
		}

		if (pResetIdleAnimation && TallenorDressAssetManager.SharedManager.RoleAnimationPlayerData != null)
		{
			lAnimPlayer.enabled = true;
			lAnimPlayer.UpdateAnimationDatas(TallenorDressAssetManager.SharedManager.RoleAnimationPlayerData, true, true);
		}

		if (pPlayDressAnimation && lIsChanged && lAnimPlayer.enabled)
		{
			lAnimPlayer.SwitchAnimation(true);
		}
	}

	public bool StyleItemIsDressed(string pName)
	{
		return mCurrCharacterData != null && mCurrCharacterData.StyleItemDatas.ContainsKey(pName);
	}

	public void UpdateDressSkin()
	{
		if (mCurrCharacterData == null || mWillSwitchSkinItem == null)
		{
			return;
		}

		string lName = mWillSwitchSkinItem.itemInfo.name;
		GameObject lModel;
		mWillUsedModels.TryGetValue(lName, out lModel);
		mWillSwitchSkinItem = null;
		mWillUsedModels.Remove(lName);

		if (mCurrCharacterData.SkinObject != null)
		{
			Destroy(mCurrCharacterData.SkinObject);
		}

		mCurrCharacterData.SkinObject = InstantiateModel(lModel, lName);
		mCurrCharacterData.SkinName = lName;
	}

	public bool StyleItemIsSkinned(string pName)
	{
		return mCurrCharacterData != null && mCurrCharacterData.SkinName == pName;
	}

	/// <summary>
	/// Takes everything off the character and forgets it.
	/// </summary>
	public void CleanDressCharacter(Transform pCharacter)
	{
		if (pCharacter == null)
		{
			return;
		}

		TallenorDressCharacterData lCharacterData;
		if (!mCharacterDatas.TryGetValue(pCharacter, out lCharacterData))
		{
			return;
		}

		foreach (GameObject lObject in lCharacterData.StyleItemObjects.Values)
		{
			if (lObject != null)
			{
				Destroy(lObject);
			}
		}

		if (lCharacterData.SkinObject != null)
		{
			Destroy(lCharacterData.SkinObject);
		}

		mCharacterDatas.Remove(pCharacter);
		if (mCurrCharacterData == lCharacterData)
		{
			mCurrCharacterData = null;
		}
	}

	/// <summary>
	/// The slots the worn items of the UI category's model categories cover, as a new info.
	/// </summary>
	public TallenorDressSlotItemInfo CollectDressedUICategorySlotInfo(TallenorUIDressCategoryData pUICategoryData)
	{
		TallenorDressSlotItemInfo lSlotInfo = new TallenorDressSlotItemInfo();
		if (mCurrCharacterData == null || pUICategoryData == null)
		{
			return lSlotInfo;
		}

		foreach (TallenorDressStyleCategoryItemData lItemData in mCurrCharacterData.StyleItemDatas.Values)
		{
			if (pUICategoryData.CoversCategory(lItemData.itemInfo.category))
			{
				lSlotInfo.AddSlotItemInfo(lItemData.linkedSlotItemInfo);
			}
		}

		return lSlotInfo;
	}

	private bool WearStyleItem(TallenorDressStyleCategoryItemData pItemData, bool pTakeOffConflictedItems)
	{
		string lName = pItemData.itemInfo.name;
		if (mCurrCharacterData.StyleItemDatas.ContainsKey(lName))
		{
			return false;
		}

		if (pTakeOffConflictedItems)
		{
			foreach (string lWornName in mCurrCharacterData.StyleItemNames.ToArray())
			{
				if (SlotsConflict(mCurrCharacterData.StyleItemDatas[lWornName].linkedSlotItemInfo, pItemData.linkedSlotItemInfo))
				{
					TakeOffStyleItem(lWornName);
				}
			}
		}

		GameObject lModel;
		mWillUsedModels.TryGetValue(lName, out lModel);

		mCurrCharacterData.StyleItemNames.Add(lName);
		mCurrCharacterData.StyleItemDatas.Add(lName, pItemData);
		mCurrCharacterData.StyleItemObjects.Add(lName, InstantiateModel(lModel, lName));

		return true;
	}

	private bool TakeOffStyleItem(string pName)
	{
		GameObject lObject;
		if (!mCurrCharacterData.StyleItemObjects.TryGetValue(pName, out lObject))
		{
			return false;
		}

		if (lObject != null)
		{
			Destroy(lObject);
		}

		mCurrCharacterData.StyleItemNames.Remove(pName);
		mCurrCharacterData.StyleItemDatas.Remove(pName);
		mCurrCharacterData.StyleItemObjects.Remove(pName);

		return true;
	}

	/// <summary>
	/// Two items conflict unless one sits over the other on every slot they share.
	/// </summary>
	private static bool SlotsConflict(TallenorDressSlotItemInfo pSlotInfo, TallenorDressSlotItemInfo pOtherSlotInfo)
	{
		return !pSlotInfo.IsCompatible(pOtherSlotInfo) && !pOtherSlotInfo.IsCompatible(pSlotInfo);
	}

	private GameObject InstantiateModel(GameObject pModel, string pName)
	{
		if (pModel == null)
		{
			return null;
		}

		Transform lCharacter = mCurrCharacterData.Character;

		GameObject lObject = Instantiate(pModel) as GameObject;
		lObject.name = pName;
		lObject.layer = lCharacter.gameObject.layer;

		Transform lTrans = lObject.transform;
		lTrans.parent = lCharacter;
		lTrans.localPosition = Vector3.zero;
		lTrans.localRotation = Quaternion.identity;
		lTrans.localScale = Vector3.one;

		BindModelBones(lObject);

		return lObject;
	}

	/// <summary>
	/// Points the model's skinned meshes at the character's bones of the same names.
	/// </summary>
	private void BindModelBones(GameObject pObject)
	{
		SkinnedMeshRenderer[] lRenderers = pObject.GetComponentsInChildren<SkinnedMeshRenderer>(true);
		if (lRenderers == null || lRenderers.Length <= 0)
		{
			return;
		}

		Transform[] lCharacterBones = mCurrCharacterData.RootBone.GetComponentsInChildren<Transform>(true);
		foreach (SkinnedMeshRenderer lRenderer in lRenderers)
		{
			Transform[] lItemBones = lRenderer.bones;
			if (lItemBones == null)
			{
				continue;
			}

			Transform[] lBoundBones = new Transform[lItemBones.Length];
			for (int i = 0; i < lItemBones.Length; i++)
			{
				lBoundBones[i] = lItemBones[i];
				if (lItemBones[i] == null)
				{
					continue;
				}

				foreach (Transform lBone in lCharacterBones)
				{
					if (lBone.name == lItemBones[i].name && !lBone.IsChildOf(pObject.transform))
					{
						lBoundBones[i] = lBone;
						break;
					}
				}
			}
			lRenderer.bones = lBoundBones;
			lRenderer.gameObject.layer = pObject.layer;
		}
	}

	#endregion

	#region Animations and effects

	public void StopCharacterIdleAnimation(bool pDisablePlayer = false)
	{
		if (mCurrCharacterData == null || mCurrCharacterData.Character == null)
		{
			return;
		}

		TallenorRoleIdleAnimationPlayer lAnimPlayer = mCurrCharacterData.Character.GetComponent<TallenorRoleIdleAnimationPlayer>();
		if (lAnimPlayer == null)
		{
			return;
		}

		lAnimPlayer.StopAnimation();
		if (pDisablePlayer)
		{
			lAnimPlayer.enabled = false;
		}
	}

	public ParticleSystem MainCharacterSuitEffect { get; set; }

	/// <summary>
	/// Mutes the dressed character's sounds (the dress poses' audio) while set.
	/// </summary>
	public bool DressSoundEffectDisabled
	{
		get
		{
			return mDressSoundEffectDisabled;
		}
		set
		{
			mDressSoundEffectDisabled = value;
			if (mCurrCharacterData == null || mCurrCharacterData.Character == null)
			{
				return;
			}

			foreach (AudioSource lAudio in mCurrCharacterData.Character.GetComponentsInChildren<AudioSource>(true))
			{
				lAudio.mute = value;
			}
		}
	}

	public void DressShowPhotoSuitEffect()
	{
		SwitchItemLightEffects(false);

		if (MainCharacterSuitEffect != null)
		{
			MainCharacterSuitEffect.gameObject.SetActive(true);
			MainCharacterSuitEffect.Play();
		}
	}

	public void DressShowPhotoDressedEffect()
	{
		if (MainCharacterSuitEffect != null)
		{
			MainCharacterSuitEffect.Stop();
		}

		SwitchItemLightEffects(true);
	}

	/// <summary>
	/// The photo backgrounds that suit what the character wears, or null.
	/// </summary>
	public string[] DressPriorityBackgroundNames
	{
		get
		{
			if (mCurrCharacterData == null)
			{
				return null;
			}

			HashSet<string> lModelPacks = new HashSet<string>();
			foreach (TallenorDressStyleCategoryItemData lItemData in mCurrCharacterData.StyleItemDatas.Values)
			{
				lModelPacks.Add(lItemData.itemInfo.modelPack);
			}

			List<string> lNames = TallenorDressAssetManager.SharedManager.BackgroundNamesPreferringPacks(lModelPacks);
			return lNames.Count > 0 ? lNames.ToArray() : null;
		}
	}

	/// <summary>
	/// Plays or stops the particles the worn items of light-effect categories carry.
	/// </summary>
	private void SwitchItemLightEffects(bool pIsOn)
	{
		if (mCurrCharacterData == null)
		{
			return;
		}

		TallenorDressAssetManager lAssetManager = TallenorDressAssetManager.SharedManager;
		foreach (string lName in mCurrCharacterData.StyleItemNames)
		{
			GameObject lObject = mCurrCharacterData.StyleItemObjects[lName];
			if (lObject == null || !lAssetManager.LightEffectCategoryIsEnabled(mCurrCharacterData.StyleItemDatas[lName].itemInfo.category))
			{
				continue;
			}

			foreach (ParticleSystem lEffect in lObject.GetComponentsInChildren<ParticleSystem>(true))
			{
				if (pIsOn)
				{
					lEffect.Play();
				}
				else
				{
					lEffect.Stop();
				}
			}
		}
	}

	#endregion
}
