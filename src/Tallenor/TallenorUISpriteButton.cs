using UnityEngine;

[AddComponentMenu("Tallenor/UI/Sprite Button")]
public class TallenorUISpriteButton : TallenorUIWidget<TallenorUISpriteButtonData>
{
	protected override void Init()
	{
		base.Init();
		
		UpdateSprite();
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
		
		ShowSprite(target, Pressed ? contentData.pressedSprite : contentData.normalSprite);
	}
}
