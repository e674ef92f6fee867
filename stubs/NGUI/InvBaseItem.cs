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
		Boots,
		Trinket,
	}

	// Unique within its database.
	public int id16;
	public string name;
	public Slot slot;
	public int minItemLevel;
	public int maxItemLevel;
	// Shown on the attachment point of the item's slot while equipped.
	public GameObject attachment;
}
