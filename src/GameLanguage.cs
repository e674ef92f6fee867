/// <summary>
/// Supported languages; English is zero and the rest follow in order.
/// </summary>
public enum GameLanguage
{
	English = 0,
	ChineseSimplified,
	ChineseTraditional,
	Japanese,
	Korean,
}
