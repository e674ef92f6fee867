[System.Serializable]
public class TallenorUISwitchSpriteButtonData : TallenorUIWidgetData
{
	public string onNormalSprite;
	public string onPressedSprite;
	public string offNormalSprite;
	public string offPressedSprite;
	
	public TallenorUISwitchSpriteButtonData() : this(string.Empty, string.Empty, string.Empty, string.Empty)
	{
	}
	
	public TallenorUISwitchSpriteButtonData(string pOnNormalSprite, string pOnPressedSprite, string pOffNormalSprite, string pOffPressedSprite)
	{
		onNormalSprite = pOnNormalSprite;
		onPressedSprite = pOnPressedSprite;
		offNormalSprite = pOffNormalSprite;
		offPressedSprite = pOffPressedSprite;
	}
}
