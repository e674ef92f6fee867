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

	private int mBaseItemID;
	public Quality quality = Quality.Plain;
	public int itemLevel = 1;

	private InvBaseItem mBaseItem;

	public InvGameItem(int pId, InvBaseItem pBaseItem)
	{
		mBaseItemID = pId;
		mBaseItem = pBaseItem;
	}

	public int baseItemID
	{
		get { return mBaseItemID; }
	}

	public InvBaseItem baseItem
	{
		get { return mBaseItem; }
	}

	public string name
	{
		get { return (mBaseItem != null) ? mBaseItem.name : null; }
	}
}
