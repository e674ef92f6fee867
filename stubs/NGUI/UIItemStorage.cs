// Stand-in for the UI library's inventory example (UIItemStorage): items by slot index; maxItemCount is how many slots the UI shows.
using UnityEngine;
using System.Collections.Generic;

public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;

	private Dictionary<int, InvGameItem> mItems = new Dictionary<int, InvGameItem>();

	public InvGameItem GetItem(int pSlot)
	{
		InvGameItem item;
		mItems.TryGetValue(pSlot, out item);
		return item;
	}

	/// <summary>
	/// Returns the item that was in the slot.
	/// </summary>
	public InvGameItem Replace(int pSlot, InvGameItem pItem)
	{
		InvGameItem prev = GetItem(pSlot);
		mItems[pSlot] = pItem;
		return prev;
	}
}
