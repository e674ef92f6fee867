/// <summary>
/// A UI widget showing a dress item icon; the item data links back to it while shown.
/// </summary>
public interface ITallenorUIDressIconWidget
{
}
