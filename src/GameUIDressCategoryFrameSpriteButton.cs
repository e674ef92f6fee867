/*
 * A dress-category button that shows a category's icon and frame sprites from
 * TallenorUIDressCategoryData and maps selection onto the inherited pressed state.
 */
using UnityEngine;

[AddComponentMenu("Game/UI/Dress Item - (Button) Category")]
public class GameUIDressCategoryFrameSpriteButton : TallenorUIFrameSpriteButton, ITallenorUIDressCategoryWidget
{
	private TallenorUIDressCategoryData mUICategoryData;
	
	public UIAtlas ItemUiAtlas {
		get {
			// Prefers the content sprite's atlas, falling back to the frame's when that is null.
			return target.atlas ?? frameTarget.atlas;
		}
		set {
			if (target.atlas != value) {
				target.atlas = value;
			}
			
			if (frameTarget.atlas != value) {
				frameTarget.atlas = value;
			}
		}
	}

	public TallenorUIDressCategoryData ItemData {
		get {
			return mUICategoryData;
		}
		set {
			mUICategoryData = value;
			
			// A null value throws here.
			TallenorUIFrameSpriteButtonData uiData = mUICategoryData.UIItemData;
			
			contentData.sprite = uiData.sprite;
			contentData.frameNormalSprite = uiData.frameNormalSprite;
			contentData.frameSelectedSprite = uiData.frameSelectedSprite;
			target.spriteName = contentData.sprite;
			// The frame starts on its normal sprite; frameSelectedSprite is only stored in
			// contentData here.
			frameTarget.spriteName = contentData.frameNormalSprite;
			
			if (pixelSnap) {
				target.MakePixelPerfect();
				frameTarget.MakePixelPerfect();
			}
		}
	}
	
	public bool Selected {
		get {
			return Pressed;
		}
		set {
			Pressed = value;
		}
	}
}
