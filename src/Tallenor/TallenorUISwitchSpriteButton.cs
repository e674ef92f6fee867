using UnityEngine;

/// <summary>
/// A sprite button with an on / off state. A click does not flip it; its listeners set IsOn.
/// </summary>
[AddComponentMenu("Tallenor/UI/Switch Sprite Button")]
public class TallenorUISwitchSpriteButton : TallenorUIWidget<TallenorUISwitchSpriteButtonData>
{
	[SerializeField]
	private bool mIsOn = true;
	
	public bool IsOn
	{
		get
		{
			return mIsOn;
		}
		set
		{
			mIsOn = value;
		}
	}
}
