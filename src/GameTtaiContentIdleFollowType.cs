public enum GameTtaiContentIdleFollowType
{
	Fixed = 0,
	FollowMainCharacter,
}
