/// <summary>
/// Background music choices; Default is zero and the rest follow in order.
/// </summary>
public enum GameBgMusicType
{
	Default = 0,
	TtaiFlow,
	TtaiFreeWalk,
	YingpengFlow,
}
