/// <summary>
/// Top-level dress groups, numbered from zero in declaration order.
/// </summary>
public enum GameDressMainCategory
{
	Dress = 0,
	Makeup,
	Accessories,
}
