using UnityEngine;

/// <summary>
/// A sprite shown inside a frame; the pressed state shows the frame's selected sprite.
/// </summary>
[AddComponentMenu("Tallenor/UI/Frame Sprite Button")]
public class TallenorUIFrameSpriteButton : TallenorUIWidget<TallenorUIFrameSpriteButtonData>
{
	public UISprite frameTarget;
	
	protected override void Init()
	{
		// Unassigned sprites: the one named "frame" is the frame, the first other one the content.
		if (frameTarget == null || target == null) {
			UISprite[] sprites = GetComponentsInChildren<UISprite>(true);
			if (frameTarget == null) {
				foreach (UISprite sprite in sprites) {
					if (sprite != target && sprite.name.ToLower().Contains("frame")) {
						frameTarget = sprite;
						break;
					}
				}
			}
			if (target == null) {
				foreach (UISprite sprite in sprites) {
					if (sprite != frameTarget) {
						target = sprite;
						break;
					}
				}
			}
		}
		
		base.Init();
		
		if (contentData != null) {
			ShowSprite(target, contentData.sprite);
		}
		UpdateFrameSprite();
	}
	
	public override bool Pressed {
		get {
			return base.Pressed;
		}
		set {
			base.Pressed = value;
			UpdateFrameSprite();
		}
	}
	
	private void UpdateFrameSprite()
	{
		if (contentData == null)
			return;
		
		ShowSprite(frameTarget, Pressed ? contentData.frameSelectedSprite : contentData.frameNormalSprite);
	}
}
