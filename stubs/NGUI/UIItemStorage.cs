// Stand-in for the UI library's inventory example (UIItemStorage): a fixed number of item slots.
using UnityEngine;
using System.Collections.Generic;

public class UIItemStorage : MonoBehaviour
{
	public int maxItemCount = 8;

	private List<InvGameItem> mItems = new List<InvGameItem>();

	public InvGameItem GetItem(int pSlot)
	{
		return (pSlot >= 0 && pSlot < mItems.Count) ? mItems[pSlot] : null;
	}

	/// <summary>
	/// Returns the item that was in the slot; out of range the item comes back.
	/// </summary>
	public InvGameItem Replace(int pSlot, InvGameItem pItem)
	{
		if (pSlot < 0 || pSlot >= maxItemCount) return pItem;

		while (mItems.Count <= pSlot) mItems.Add(null);
		InvGameItem prev = mItems[pSlot];
		mItems[pSlot] = pItem;
		return prev;
	}
}
