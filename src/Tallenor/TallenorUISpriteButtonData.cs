/// <summary>
/// Serializable content of a sprite button: the sprite names it shows when not pressed and when
/// pressed.
/// </summary>
[System.Serializable]
public class TallenorUISpriteButtonData : TallenorUIWidgetData
{
	public string normalSprite;
	public string pressedSprite;
	
	public TallenorUISpriteButtonData()
	{
	}
	
	public TallenorUISpriteButtonData(string pNormalSprite, string pPressedSprite)
	{
		normalSprite = pNormalSprite;
		pressedSprite = pPressedSprite;
	}
}
