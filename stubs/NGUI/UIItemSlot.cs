// Stand-in for the UI library's inventory example (UIItemSlot): a slot that swaps its item with the held one on click.
using UnityEngine;

public abstract class UIItemSlot : MonoBehaviour
{
	public UILabel label;

	// The item picked up by the last click, shared by every slot.
	private static InvGameItem mDraggedItem;

	protected abstract InvGameItem observedItem { get; }

	/// <summary>
	/// Puts the item in the slot and returns the one it replaced.
	/// </summary>
	protected abstract InvGameItem Replace(InvGameItem item);

	protected void OnClick()
	{
		mDraggedItem = Replace(mDraggedItem);
	}

	protected void Update()
	{
		if (label == null) return;

		InvGameItem item = observedItem;
		label.text = (item != null) ? item.name : string.Empty;
	}
}
