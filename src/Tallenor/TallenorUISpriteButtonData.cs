[System.Serializable]
public class TallenorUISpriteButtonData : TallenorUIWidgetData
{
	public string normalSprite;
	public string pressedSprite;
	
	public TallenorUISpriteButtonData() : this(string.Empty, string.Empty)
	{
	}
	
	public TallenorUISpriteButtonData(string pNormalSprite, string pPressedSprite)
	{
		normalSprite = pNormalSprite;
		pressedSprite = pPressedSprite;
	}
}
