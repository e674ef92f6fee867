/*
 * Fills a store-product popup with a preview texture and title, using the first child UITexture or
 * UILabel when none is assigned.
 */
using UnityEngine;

[AddComponentMenu("Game/UI/Popup StoreProduct - Content")]
public class GameUIPopupStoreProductContent : MonoBehaviour
{
	public UITexture previewTexture;
	public UILabel titleLabel;

	public Texture ContentTexture {
		set {
			if (previewTexture == null) {
				previewTexture = GetComponentInChildren<UITexture>();
			}
			previewTexture.mainTexture = value;
			previewTexture.MakePixelPerfect();
		}
	}
	
	public string ContentTitle {
		set {
			if (titleLabel == null) {
				titleLabel = GetComponentInChildren<UILabel>();
			}
			titleLabel.text = value;
		}
	}
}
