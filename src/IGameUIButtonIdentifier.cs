/// <summary>
/// Implemented by UI widgets that report which GameButtonId they represent.
/// </summary>
public interface IGameUIButtonIdentifier
{
	GameButtonId ButtonId { get; }
}
