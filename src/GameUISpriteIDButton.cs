/*
 * A sprite button exposing an inspector-set GameButtonId through IGameUIButtonIdentifier.
 */
using UnityEngine;

[AddComponentMenu("Game/UI/Sprite Button (ID)")]
public class GameUISpriteIDButton : TallenorUISpriteButton, IGameUIButtonIdentifier
{
	public GameButtonId buttonId;
	
	GameButtonId IGameUIButtonIdentifier.ButtonId {
		get {
			return buttonId;
		}
	}
}
