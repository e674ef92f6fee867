using UnityEngine;

/// <summary>
/// A sprite button with an on / off state. A click does not flip it; its listeners set IsOn.
/// </summary>
[AddComponentMenu("Tallenor/UI/Switch Sprite Button")]
public class TallenorUISwitchSpriteButton : TallenorUIWidget<TallenorUISwitchSpriteButtonData>
{
	[SerializeField]
	private bool mIsOn = true;
	
	protected override void Init()
	{
		base.Init();
		
		UpdateSprite();
	}
	
	public bool IsOn {
		get {
			return mIsOn;
		}
		set {
			mIsOn = value;
			UpdateSprite();
		}
	}
	
	public override bool Pressed {
		get {
			return base.Pressed;
		}
		set {
			base.Pressed = value;
			UpdateSprite();
		}
	}
	
	private void UpdateSprite()
	{
		if (contentData == null)
			return;
		
		string spriteName;
		if (mIsOn) {
			spriteName = Pressed ? contentData.onPressedSprite : contentData.onNormalSprite;
		} else {
			spriteName = Pressed ? contentData.offPressedSprite : contentData.offNormalSprite;
		}
		ShowSprite(target, spriteName);
	}
}
