/// <summary>
/// Idle follow types for content; no members are declared.
/// </summary>
public enum GameTtaiContentIdleFollowType
{
}
