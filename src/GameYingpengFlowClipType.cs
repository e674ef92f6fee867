/// <summary>
/// Flow clip choices; None is zero and Yingpeng is one.
/// </summary>
public enum GameYingpengFlowClipType
{
	None = 0,
	Yingpeng,
}
