using UnityEngine;

/// <summary>
/// Item storage slot, such as the one found in the inventory.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot = 0;

	/// <summary>
	/// The slot shows empty without a storage.
	/// </summary>
	protected override InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Without a storage, the item comes back unchanged.
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
