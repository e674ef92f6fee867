/*
 * Shows a photo texture in a popup and rescales the texture widget's width, and its background's,
 * to match the photo's aspect ratio while keeping the height.
 */
using UnityEngine;

[AddComponentMenu("Game/UI/Popup Photo - Content")]
public class GameUIPopupPhotoContent : MonoBehaviour
{
	public GameObject photoBackground;
	
	private UITexture mUITexture;
	
	public Texture TextureContent {
		set {
			if (null == mUITexture) {
				mUITexture = GetComponent<UITexture>();
			}
			
			mUITexture.mainTexture = value;
			
			float width, height;
			if (value != null) {
				width = value.width;
				height = value.height;
			} else {
				width = Screen.width;
				height = Screen.height;
			}
			
			// A 200x100 widget showing a 1600x900 photo gives (100*1600)/(200*900) ≈ 0.889, so the
			// width becomes 177.
			StretchPopup((mUITexture.height * width) / (mUITexture.width * height));
		}
	}
	
	private void StretchPopup(float pStretchRatio) 
	{
		if (pStretchRatio == 1.0f) {
			return;
		}
		
		mUITexture.width = (int)(pStretchRatio * mUITexture.width);
		if (photoBackground) {
			UIWidget photoBgWidget = photoBackground.GetComponent<UIWidget>();
			// Keeps the background's margin, its height minus the texture height, on the width
			// too.
			photoBgWidget.width = mUITexture.width + (photoBgWidget.height - mUITexture.height);
		}
	}
}
