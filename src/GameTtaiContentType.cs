/// <summary>
/// Content types; Role_Groom is the only member, valued zero.
/// </summary>
public enum GameTtaiContentType
{
	Role_Groom = 0,
}
