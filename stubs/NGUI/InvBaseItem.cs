// Stand-in for the UI library's inventory example (InvBaseItem): an item kind kept in a database.
using UnityEngine;

[System.Serializable]
public class InvBaseItem
{
	public enum Slot
	{
		None,
		Weapon,
		Shield,
		Body,
		Shoulders,
		Bracers,
		Boots,
		Trinket,
	}

	// Unique within its database.
	public int id16;
	public string name;
	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	// Shown on the attachment point of the item's slot while equipped.
	public GameObject attachment;
}
