/*
 * A store-product button showing a product's sprite, localized title and price. Assigning
 * StoreProductData copies its sprite data and refreshes both labels; UpdatePriceLabel is public so
 * the price can be refreshed without reassigning the product.
 */
using UnityEngine;

public class GameUIStoreProductSpriteButton : TallenorUISpriteButton
{
	public UILabel titleLabel;
	public UILabel priceLabel;
	
	private TallenorStoreProductItemData mProductData;
	
	public TallenorStoreProductItemData StoreProductData {
		get {
			return mProductData;
		}
		
		set {
			mProductData = value;
			// UIData must be a TallenorUISpriteButtonData or the cast throws. A null value throws
			// too.
			contentData = (TallenorUISpriteButtonData)mProductData.UIData;
			target.spriteName = contentData.normalSprite;
			target.MakePixelPerfect();
			
			UpdateTitleLabel();
			UpdatePriceLabel();
		}
	}

	public void UpdatePriceLabel()
	{
		if (mProductData == null) {
			return;
		}
		
		if (priceLabel == null)
			return;
		
		// Owned contents show the localized unlocked text instead of a price; an empty price shows
		// nothing; otherwise symbol and price are joined, e.g. "$" and "0.99" give "$0.99".
		if (mProductData.IsContentsObtained) {
			priceLabel.text = Localization.Get("txt_store_product_unlocked");
		} else if (string.IsNullOrEmpty(mProductData.Price)) {
			priceLabel.text = string.Empty;
		} else {
			priceLabel.text = mProductData.CurrencySymbol + mProductData.Price;
		}
		
		priceLabel.MakePixelPerfect();
	}
	
	private void UpdateTitleLabel()
	{
		if (mProductData == null) {
			return;
		}

		if (titleLabel == null)
			return;

		// Title is used as a localization key, not as display text.
		titleLabel.text = Localization.Get(mProductData.Title);
		titleLabel.MakePixelPerfect();
	}
	
	public override int Depth {
		get {
			return base.Depth;
		}
		set {
			base.Depth = value;
			if (titleLabel != null) {
				// Labels sit above the button sprite, title at depth+1 and price at depth+2.
				titleLabel.depth = value + 1;
			}
			if (priceLabel != null) {
				priceLabel.depth = value + 2;
			}
		}
	}
	
	public UIAtlas UiAtlas {
		set {
			target.atlas = value;
		}
	}
	
	protected override void Init()
	{
		base.Init();
		
		if (titleLabel == null || priceLabel == null) {
			// Called without includeInactive, so labels on inactive children are not found.
			UILabel[] labels = GetComponentsInChildren<UILabel>();
			foreach (UILabel label in labels) {
				string objName = label.name.ToLower();
				if (titleLabel == null && objName.Contains("title")) {
					titleLabel = label;
				} else if (priceLabel == null && objName.Contains("price")) {
					priceLabel = label;
				}
			}
		}
	}
}
