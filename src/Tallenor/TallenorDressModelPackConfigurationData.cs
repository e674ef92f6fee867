/// <summary>
/// Holds whether a model pack is locked and whether it is hidden; both are fixed at construction.
/// </summary>
public class TallenorDressModelPackConfigurationData
{
	public TallenorDressModelPackConfigurationData(bool pIsLocked, bool pIsHidden)
	{
		IsLocked = pIsLocked;
		IsHidden = pIsHidden;
	}

	public bool IsLocked { get; private set; }

	public bool IsHidden { get; private set; }
}
