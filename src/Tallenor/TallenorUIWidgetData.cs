/// <summary>
/// Base of the content datas that the UI widgets show.
/// </summary>
[System.Serializable]
public class TallenorUIWidgetData
{
}
