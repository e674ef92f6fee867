/*
 * Shows pressedSprite on the target while Pressed is set, else normalSprite; an empty name leaves
 * the sprite as it was.
 */
using UnityEngine;

[AddComponentMenu("Tallenor/UI/Sprite Button")]
public class TallenorUISpriteButton : TallenorUIWidget<TallenorUISpriteButtonData>
{
	protected override void UpdateSprite()
	{
		ShowSprite(target, Pressed ? contentData.pressedSprite : contentData.normalSprite);
	}
}
