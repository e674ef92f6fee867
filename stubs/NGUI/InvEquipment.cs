// Stand-in for the UI library's inventory example (InvEquipment): one item a slot, shown on the slot's attachment point.
using UnityEngine;
using System.Collections.Generic;

public class InvEquipment : MonoBehaviour
{
	private Dictionary<InvBaseItem.Slot, InvGameItem> mItems = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	/// <summary>
	/// Puts the item in its slot and returns the item it replaced.
	/// </summary>
	public InvGameItem Equip(InvGameItem pItem)
	{
		return Replace(pItem.baseItem.slot, pItem);
	}

	/// <summary>
	/// Returns the item that was in the slot; an item of another slot is not taken and comes back.
	/// </summary>
	public InvGameItem Replace(InvBaseItem.Slot pSlot, InvGameItem pItem)
	{
		if (pItem != null && pItem.baseItem.slot != pSlot) return pItem;

		InvGameItem prev = GetItem(pSlot);
		mItems[pSlot] = pItem;

		// The attachment points are the game's scripts, outside this assembly, so they are found by
		// name: InvAttachmentPoint with its slot field and Attach(GameObject).
		GameObject prefab = (pItem != null) ? pItem.baseItem.attachment : null;
		foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>())
		{
			System.Type type = behaviour.GetType();
			if (type.Name != "InvAttachmentPoint") continue;
			if ((InvBaseItem.Slot)type.GetField("slot").GetValue(behaviour) != pSlot) continue;
			type.GetMethod("Attach").Invoke(behaviour, new object[] { prefab });
		}
		return prev;
	}

	public InvGameItem GetItem(InvBaseItem.Slot pSlot)
	{
		InvGameItem item;
		mItems.TryGetValue(pSlot, out item);
		return item;
	}
}
