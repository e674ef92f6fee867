// Stand-in for the UI library's inventory example (UIItemSlot): a slot that swaps its item with the held one on click.
using UnityEngine;

public abstract class UIItemSlot : MonoBehaviour
{
	public UISprite icon;
	public UILabel label;

	// The item picked up by the last click, shared by every slot.
	private static InvGameItem mDraggedItem;

	private InvGameItem mShownItem;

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
		InvGameItem item = observedItem;
		if (item == mShownItem) return;

		mShownItem = item;
		if (label != null) label.text = (item != null) ? item.name : string.Empty;
		if (icon != null)
		{
			icon.spriteName = (item != null) ? item.name : null;
			icon.enabled = (item != null);
		}
	}
}
