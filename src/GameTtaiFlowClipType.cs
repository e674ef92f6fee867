/// <summary>
/// Flow clip choices; None is zero and the clips follow in order.
/// </summary>
public enum GameTtaiFlowClipType
{
	None = 0,
	Ttai_flow,
	Ttai_xuanzhuan,
}
