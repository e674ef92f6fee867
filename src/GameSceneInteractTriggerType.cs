/// <summary>
/// Flag values for interaction triggers; both set together give 3.
/// </summary>
[System.Flags]
public enum GameSceneInteractTriggerType
{
	InArea = 1,
	ReachLocation = 2,
}
