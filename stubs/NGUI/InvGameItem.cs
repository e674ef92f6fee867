// Stand-in for the UI library's inventory example (InvGameItem): an item instance with quality and level.

public class InvGameItem
{
	public enum Quality
	{
		Broken,
		Damaged,
		Worn,
		Plain,
		Sturdy,
		Fine,
		Polished,
		Superior,
		Masterwork,
		Enchanted,
		Epic,
		Legendary,
	}

	public Quality quality;
	public int itemLevel;

	private InvBaseItem mBaseItem;

	public InvGameItem(int pId, InvBaseItem pBaseItem)
	{
		mBaseItem = pBaseItem;
	}

	public InvBaseItem baseItem
	{
		get { return mBaseItem; }
	}

	public string name
	{
		get { return mBaseItem.name; }
	}
}
