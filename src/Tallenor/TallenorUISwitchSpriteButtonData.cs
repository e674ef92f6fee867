/// <summary>
/// Switch button content; it adds no fields to the base widget data.
/// </summary>
[System.Serializable]
public class TallenorUISwitchSpriteButtonData : TallenorUIWidgetData
{
}
