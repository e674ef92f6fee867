/*
 * A dress-item icon button with optional select, lock and new badge sprites whose visibility
 * mirrors three flags. Init finds missing badges among child sprites by name and reapplies the
 * stored flags, so flags set before the badges are found take effect then. Assigning ItemData
 * releases the previous item's atlas and back-link before acquiring the new item's atlas and
 * linking that item back to this button.
 */
using UnityEngine;

public class GameUIDressIconSpriteButton : TallenorUISpriteButton, ITallenorUIDressIconWidget
{
	public UISprite selectTarget;
	private bool mIsSelected = false;
	
	public UISprite lockTarget;
	private bool mIsLocked = false;
	
	public UISprite newTarget;
	private bool mIsNew = false;
	
	private TallenorDressIconCategoryItemData mItemData;

	public bool Locked {
		get {
			return mIsLocked;
		}
		set {
			mIsLocked = value;
			if (lockTarget != null) {
				lockTarget.gameObject.SetActive(value);
			}
		}
	}
	
	public bool IsNew {
		get {
			return mIsNew;
		}
		set {
			mIsNew = value;
			if (newTarget != null) {
				newTarget.gameObject.SetActive(value);
			}
		}
	}

	public override int Depth {
		get {
			return base.Depth;
		}
		set {
			base.Depth = value;

			if (selectTarget != null) {
				// Badges stack just above the icon: depth 10 gives select 11, lock 12 and new 13.
				selectTarget.depth = value + 1;
			}
			if (lockTarget != null) {
				lockTarget.depth = value + 2;
			}
			if (newTarget != null) {
				newTarget.depth = value + 3;
			}
		}
	}
	
	protected override void Init() 
	{
		base.Init();

		if (selectTarget == null || lockTarget == null || newTarget == null) {
			// The true argument includes inactive children, which matters because hidden badges
			// are deactivated.
			UISprite[] sprites = GetComponentsInChildren<UISprite>(true);
			foreach (UISprite sprite in sprites) {
				if (sprite == this.target) {
					continue;
				}
				
				string objName = sprite.name.ToLower();
				// Matching is case-insensitive and the first match wins; the else-if chain lets
				// one sprite fill at most one badge.
				if (selectTarget == null && objName.Contains("select")) {
					selectTarget = sprite;
				} else if (lockTarget == null && objName.Contains("lock")) {
					lockTarget = sprite;
				} else if (newTarget == null && objName.Contains("new")) {
					newTarget = sprite;
				}
			}
		}
		
		Selected = mIsSelected;
		Locked = mIsLocked;
		IsNew = mIsNew;
	}
	
	public TallenorDressIconCategoryItemData ItemData {
		get {
			return mItemData;
		}
		set {
			if (mItemData != null) {
				if (mItemData.linkedIconPackBundleData != null) {
					// Releases the atlas acquired by UseUiAtlas when this item was assigned, so
					// each use is matched by one unuse.
					mItemData.linkedIconPackBundleData.UnuseUiAtlas(mItemData.itemInfo.iconInUiAtlas);
				}
				target.atlas = null; // <- for unuse resource during animation
				target.spriteName = null;
				mItemData.linkedUiIconItem = null;
			}
		
			mItemData = value;
			if (mItemData != null) {
				if (mItemData.linkedIconPackBundleData != null) {
					target.atlas = mItemData.linkedIconPackBundleData.UseUiAtlas(mItemData.itemInfo.iconInUiAtlas);
				}
			
				target.spriteName = mItemData.itemInfo.icon;
				target.MakePixelPerfect();
				mItemData.linkedUiIconItem = this;
			}
		}
	}
	
	public bool Selected {
		get {
			return mIsSelected;
		}
		set {
			mIsSelected = value;
			if (selectTarget != null) { 
				selectTarget.gameObject.SetActive(value);
			}
		}
	}
}
