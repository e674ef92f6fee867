/*
 * Stages dress changes for the current character and applies them in one step. Callers pick a
 * character with SetDressCharacter, queue removals, additions and a skin through the Prepare
 * methods, where the latest request for a name wins, then call UpdateStyleItems. That method takes
 * off the queued items, wears the queued ones while taking off any worn item whose slots conflict,
 * and swaps the skin. Each character's worn state is kept in a table keyed by its transform, so
 * choosing that character again picks up where it left off. One instance lives on its own
 * persistent object, reached through SharedController.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Dresses a character: prepares style items and skins, then puts them on as instances of their
/// models (loaded by item name) under the character, named after the item, with their skins bound
/// to the character's bones. Keeps what each dressed character wears.
/// </summary>
public class TallenorDressController : MonoBehaviour
{
	private static TallenorDressController mSharedController;

	/// <summary>
	/// Worn state per character transform, kept across SetDressCharacter calls; mCurrCharacterData
	/// is the entry every dressing method works on, so SetDressCharacter must run before them.
	/// </summary>
	private Dictionary<Transform, TallenorDressCharacterData> mCharacterDatas = new Dictionary<Transform, TallenorDressCharacterData>();
	private TallenorDressCharacterData mCurrCharacterData;

	/// <summary>
	/// Pending changes, applied and emptied by UpdateStyleItems: removals run first, then additions
	/// in queue order.
	/// </summary>
	private List<TallenorDressStyleCategoryItemData> mWillAddedStyleItems = new List<TallenorDressStyleCategoryItemData>();
	private List<string> mWillRemovedStyleItems = new List<string>();
	private TallenorDressSkinCategoryItemData mWillSwitchSkinItem;

	private bool mBasicDressIsPrepared;

	#region Shared controller

	/// <summary>
	/// Created on first access on a new object marked DontDestroyOnLoad, so it outlives scene
	/// loads; Unity's null check also makes a new one if that object was destroyed.
	/// </summary>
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

	/// <summary>
	/// When the transform already has data, that data becomes current again and pRootBoneName is
	/// ignored; otherwise new data is made with the root bone found by name, which falls back to
	/// the character itself.
	/// </summary>
	public void SetDressCharacter(Transform pCharacter, string pRootBoneName)
	{
		if (!mCharacterDatas.TryGetValue(pCharacter, out mCurrCharacterData))
		{
			mCurrCharacterData = new TallenorDressCharacterData(pCharacter, pRootBoneName);
			mCharacterDatas.Add(pCharacter, mCurrCharacterData);
		}
	}

	// the catalogue items marked basic and the basic skin
	public void PrepareBasicDress()
	{
		// Style items are queued for adding; any other basic item is treated as a skin, and with
		// several basic skins the last one iterated is the one applied.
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
			else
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
			return mBasicDressIsPrepared;
		}
	}

	/// <summary>
	/// Cancels a pending removal of the same name and drops any earlier pending add for it, so the
	/// latest request wins: preparing to remove "hat" and then to add it leaves only the add.
	/// </summary>
	public void PrepareAddStyleItem(string pName, TallenorDressStyleCategoryItemData pItemData)
	{
		mWillRemovedStyleItems.Remove(pName);
		mWillAddedStyleItems.RemoveAll(pData => pData.itemInfo.name == pName);
		mWillAddedStyleItems.Add(pItemData);
	}

	public void PrepareRemoveStyleItem(string pName, TallenorDressStyleCategoryItemData pItemData)
	{
		// Drops any pending add of the same name, so the removal wins.
		mWillAddedStyleItems.RemoveAll(pData => pData.itemInfo.name == pName);
		mWillRemovedStyleItems.Add(pName);
	}

	public void PrepareRemoveStyleItemsByUICategory(TallenorUIDressCategoryData pUICategoryData)
	{
		// Pending additions in the UI category are dropped too, so nothing of that category is
		// worn after UpdateStyleItems.
		mWillAddedStyleItems.RemoveAll(pData => pUICategoryData.CoversCategory(pData.itemInfo.category));

		// PrepareRemoveStyleItem changes only the pending lists, not StyleItemNames, so this
		// enumeration is undisturbed.
		foreach (string lName in mCurrCharacterData.StyleItemNames)
		{
			TallenorDressStyleCategoryItemData lItemData = mCurrCharacterData.StyleItemDatas[lName];
			if (pUICategoryData.CoversCategory(lItemData.itemInfo.category))
			{
				PrepareRemoveStyleItem(lName, lItemData);
			}
		}
	}

	// one item of each style category that does not conflict with those picked before, from the
	// unlocked packs or else the locked ones (the unlocked ones when nothing is locked any more)
	public void PrepareRandomStyleItems(bool pUnlocked)
	{
		List<TallenorUIDressCategoryData> lUICategoryDatas = TallenorDressAssetManager.SharedManager.UICategoryDatas.FindAll(pData => pData is TallenorUIDressStyleCategoryData);
		// Fisher–Yates shuffle, where integer Random.Range excludes its maximum, so lIndex runs
		// from 0 to i. The shuffled order decides which category wins a slot conflict below.
		for (int i = lUICategoryDatas.Count - 1; i > 0; i--)
		{
			int lIndex = Random.Range(0, i + 1);
			TallenorUIDressCategoryData lTemp = lUICategoryDatas[i];
			lUICategoryDatas[i] = lUICategoryDatas[lIndex];
			lUICategoryDatas[lIndex] = lTemp;
		}

		// With pUnlocked false, RandomCandidateItemDatas returns items from locked packs; if no
		// category has any, the picks come from unlocked packs instead.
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
			// Checked only against this call's earlier picks, and a conflicting category is
			// skipped rather than retried with another candidate. Conflicts with items already
			// worn are settled later by WearStyleItem.
			if (lPickedItemDatas.Exists(pData => SlotsConflict(pData.linkedSlotItemInfo, lItemData.linkedSlotItemInfo)))
			{
				continue;
			}

			lPickedItemDatas.Add(lItemData);
			PrepareAddStyleItem(lItemData.itemInfo.name, lItemData);
		}
	}

	// The models load when they are put on, so the prepared items are always ready.
	public bool AllWillAddedStyleItemsIsReady
	{
		get
		{
			return true;
		}
	}

	public void PrepareSwitchSkin(TallenorDressSkinCategoryItemData pSkinItemData)
	{
		mWillSwitchSkinItem = pSkinItemData;
	}

	public bool AllWillSwitchSkinItemsIsReady
	{
		get
		{
			return true;
		}
	}

	// The icon atlases load when the icons use them.
	public bool UiCategoryIconUiAtlasesIsReady(TallenorUIDressCategoryData pUICategoryData)
	{
		return true;
	}

	private List<TallenorDressStyleCategoryItemData> RandomCandidateItemDatas(TallenorUIDressCategoryData pUICategoryData, bool pUnlocked)
	{
		TallenorDressAssetManager lAssetManager = TallenorDressAssetManager.SharedManager;

		List<TallenorDressStyleCategoryItemData> lCandidates = new List<TallenorDressStyleCategoryItemData>();
		foreach (TallenorDressCategoryItemPackData lPackData in pUICategoryData.CategoryItemPackDatas)
		{
			// A hidden pack is never a candidate; otherwise a pack qualifies when its locked state
			// is the opposite of pUnlocked, so true selects unlocked packs and false selects
			// locked ones.
			if (lAssetManager.DressModelPackIsHidden(lPackData.ModelPack)
				|| lAssetManager.DressModelPackIsLocked(lPackData.ModelPack) == pUnlocked)
			{
				continue;
			}

			foreach (TallenorDressIconCategoryItemData lItemData in lPackData.ItemDatas.Values)
			{
				// The cast expects style UI categories to hold only style items; any other item
				// type throws here.
				lCandidates.Add((TallenorDressStyleCategoryItemData)lItemData);
			}
		}

		return lCandidates;
	}

	#endregion

	#region Dressing

	// an added item takes off the worn items it conflicts with
	public void UpdateStyleItems(bool pPlayDressAnimation, bool pResetIdleAnimation, bool pTakeOffConflictedItems)
	{
		// Read before the lists are cleared below; a skin switch alone does not count as a change.
		bool lIsChanged = mWillRemovedStyleItems.Count > 0 || mWillAddedStyleItems.Count > 0;

		foreach (string lName in mWillRemovedStyleItems)
		{
			TakeOffStyleItem(lName);
		}
		mWillRemovedStyleItems.Clear();

		foreach (TallenorDressStyleCategoryItemData lItemData in mWillAddedStyleItems)
		{
			WearStyleItem(lItemData);
		}
		mWillAddedStyleItems.Clear();

		if (mWillSwitchSkinItem != null)
		{
			UpdateDressSkin();
		}

		// Expects a TallenorRoleIdleAnimationPlayer on the character; enabling it in the reset
		// step below also lets the dress animation play.
		TallenorRoleIdleAnimationPlayer lAnimPlayer = mCurrCharacterData.Character.GetComponent<TallenorRoleIdleAnimationPlayer>();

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
		return mCurrCharacterData.StyleItemDatas.ContainsKey(pName);
	}

	/// <summary>
	/// Needs a prepared skin. The pending skin is cleared before instantiating, the previous skin
	/// object is destroyed, and the new model is loaded by the item's name.
	/// </summary>
	public void UpdateDressSkin()
	{
		string lName = mWillSwitchSkinItem.itemInfo.name;
		mWillSwitchSkinItem = null;

		Destroy(mCurrCharacterData.SkinObject);
		mCurrCharacterData.SkinObject = InstantiateModel(lName);
		mCurrCharacterData.SkinName = lName;
	}

	public bool StyleItemIsSkinned(string pName)
	{
		return mCurrCharacterData.SkinName == pName;
	}

	/// <summary>
	/// The transform must have been registered by SetDressCharacter, or the lookup throws.
	/// </summary>
	public void CleanDressCharacter(Transform pCharacter)
	{
		foreach (GameObject lObject in mCharacterDatas[pCharacter].StyleItemObjects.Values)
		{
			Destroy(lObject);
		}

		mCharacterDatas.Remove(pCharacter);
	}

	/// <summary>
	/// Merges the slots of the worn items in the UI category, each slot at the highest layer among
	/// them; the result is empty when nothing of the category is worn.
	/// </summary>
	public TallenorDressSlotItemInfo CollectDressedUICategorySlotInfo(TallenorUIDressCategoryData pUICategoryData)
	{
		TallenorDressSlotItemInfo lSlotInfo = new TallenorDressSlotItemInfo();
		foreach (TallenorDressStyleCategoryItemData lItemData in mCurrCharacterData.StyleItemDatas.Values)
		{
			if (pUICategoryData.CoversCategory(lItemData.itemInfo.category))
			{
				lSlotInfo.AddSlotItemInfo(lItemData.linkedSlotItemInfo);
			}
		}

		return lSlotInfo;
	}

	private void WearStyleItem(TallenorDressStyleCategoryItemData pItemData)
	{
		string lName = pItemData.itemInfo.name;
		// Iterates a copy because TakeOffStyleItem removes from StyleItemNames inside the loop.
		foreach (string lWornName in mCurrCharacterData.StyleItemNames.ToArray())
		{
			if (SlotsConflict(mCurrCharacterData.StyleItemDatas[lWornName].linkedSlotItemInfo, pItemData.linkedSlotItemInfo))
			{
				TakeOffStyleItem(lWornName);
			}
		}

		// Appended last, keeping StyleItemNames in wearing order.
		mCurrCharacterData.StyleItemNames.Add(lName);
		mCurrCharacterData.StyleItemDatas.Add(lName, pItemData);
		mCurrCharacterData.StyleItemObjects.Add(lName, InstantiateModel(lName));
	}

	private void TakeOffStyleItem(string pName)
	{
		Destroy(mCurrCharacterData.StyleItemObjects[pName]);

		mCurrCharacterData.StyleItemNames.Remove(pName);
		mCurrCharacterData.StyleItemDatas.Remove(pName);
		mCurrCharacterData.StyleItemObjects.Remove(pName);
	}

	// two items conflict unless one sits over the other on every slot they share
	private static bool SlotsConflict(TallenorDressSlotItemInfo pSlotInfo, TallenorDressSlotItemInfo pOtherSlotInfo)
	{
		// Example: A covers slot 3 at layer 1 and B covers slot 3 at layer 2, so A.IsCompatible(B)
		// is true and there is no conflict. Both at layer 2 fail in both directions and conflict,
		// and items sharing no slot never conflict.
		return !pSlotInfo.IsCompatible(pOtherSlotInfo) && !pOtherSlotInfo.IsCompatible(pSlotInfo);
	}

	private GameObject InstantiateModel(string pName)
	{
		Transform lCharacter = mCurrCharacterData.Character;

		// The item name is the Resources path. The instance is named after the item, takes the
		// character's layer and is reset to the character's origin before its bones are bound.
		GameObject lObject = Instantiate(Resources.Load(pName, typeof(GameObject))) as GameObject;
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

	// points the model's skinned meshes at the character's bones of the same names
	private void BindModelBones(GameObject pObject)
	{
		// Includes inactive bones; only bones under RootBone can be matched.
		Transform[] lCharacterBones = mCurrCharacterData.RootBone.GetComponentsInChildren<Transform>(true);
		foreach (SkinnedMeshRenderer lRenderer in pObject.GetComponentsInChildren<SkinnedMeshRenderer>(true))
		{
			Transform[] lBones = lRenderer.bones;
			for (int i = 0; i < lBones.Length; i++)
			{
				foreach (Transform lBone in lCharacterBones)
				{
					// The first same-named character bone wins and null entries stay as they are.
					// IsChildOf, which is also true for the model's root itself, stops a bone
					// rebinding onto the model's own hierarchy when RootBone is the character.
					if (lBones[i] != null && lBone.name == lBones[i].name && !lBone.IsChildOf(pObject.transform))
					{
						lBones[i] = lBone;
						break;
					}
				}
			}
			// The bones getter returns a copy, so the edited array has to be assigned back.
			lRenderer.bones = lBones;
			lRenderer.gameObject.layer = pObject.layer;
		}
	}

	#endregion

	#region Animations and effects

	public void StopCharacterIdleAnimation(bool pDisablePlayer = false)
	{
		// Unity's null check also catches a destroyed character.
		if (mCurrCharacterData == null || mCurrCharacterData.Character == null)
		{
			return;
		}

		TallenorRoleIdleAnimationPlayer lAnimPlayer = mCurrCharacterData.Character.GetComponent<TallenorRoleIdleAnimationPlayer>();
		lAnimPlayer.StopAnimation();
		if (pDisablePlayer)
		{
			lAnimPlayer.enabled = false;
		}
	}

	public ParticleSystem MainCharacterSuitEffect { get; set; }

	public bool DressSoundEffectDisabled
	{
		set
		{
			if (mCurrCharacterData == null || mCurrCharacterData.Character == null)
			{
				return;
			}

			// Includes inactive sources and those on worn item models.
			foreach (AudioSource lAudio in mCurrCharacterData.Character.GetComponentsInChildren<AudioSource>(true))
			{
				lAudio.mute = value;
			}
		}
	}

	public void DressShowPhotoSuitEffect()
	{
		// MainCharacterSuitEffect must be assigned before this is called.
		MainCharacterSuitEffect.gameObject.SetActive(true);
		MainCharacterSuitEffect.Play();
	}

	public void DressShowPhotoDressedEffect()
	{
		MainCharacterSuitEffect.Stop();
	}

	// the photo backgrounds that suit what the character wears, or null
	public string[] DressPriorityBackgroundNames
	{
		get
		{
			// A set, so each pack is passed only once however many of its items are worn.
			HashSet<string> lModelPacks = new HashSet<string>();
			foreach (TallenorDressStyleCategoryItemData lItemData in mCurrCharacterData.StyleItemDatas.Values)
			{
				lModelPacks.Add(lItemData.itemInfo.modelPack);
			}

			List<string> lNames = TallenorDressAssetManager.SharedManager.BackgroundNamesPreferringPacks(lModelPacks);
			// An empty result becomes null.
			return lNames.Count > 0 ? lNames.ToArray() : null;
		}
	}

	#endregion
}
