using UnityEngine;

/// <summary>
/// Equips a random item when clicked.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null)
			return;

		// Get the items of the first database
		var list = InvDatabase.list[0].items;

		// No point in continuing if we had no items to work with
		if (list.Count == 0) return;

		int maxQuality = 12;

		// Random item index
		var index = Random.Range(0, list.Count);
		var bi = list[index];

		var gi = new InvGameItem(index, bi);
		// Quality runs from 0 to 11.
		gi.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
		gi.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
		equipment.Equip(gi);
	}
}
