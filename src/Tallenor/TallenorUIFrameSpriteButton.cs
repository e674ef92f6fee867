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
		// unassigned sprites: the one named "...frame..." is the frame, the first other one the content
		foreach (UISprite sprite in GetComponentsInChildren<UISprite>(true))
		{
			if (frameTarget == null && sprite.name.ToLower().Contains("frame"))
				frameTarget = sprite;
			else if (target == null)
				target = sprite;
		}
		
		base.Init();
	}
	
	protected override void UpdateSprite()
	{
		ShowSprite(frameTarget, Pressed ? contentData.frameSelectedSprite : contentData.frameNormalSprite);
	}
}
