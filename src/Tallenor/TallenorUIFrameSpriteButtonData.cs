/// <summary>
/// Serializable content of a frame sprite button: a sprite name plus the frame's two sprite names,
/// picked by the button's Pressed state.
/// </summary>
[System.Serializable]
public class TallenorUIFrameSpriteButtonData : TallenorUIWidgetData
{
	public string sprite;
	public string frameNormalSprite;
	public string frameSelectedSprite;
	
	public TallenorUIFrameSpriteButtonData()
	{
	}
	
	public TallenorUIFrameSpriteButtonData(string pSprite, string pFrameNormalSprite, string pFrameSelectedSprite)
	{
		sprite = pSprite;
		frameNormalSprite = pFrameNormalSprite;
		frameSelectedSprite = pFrameSelectedSprite;
	}
}
