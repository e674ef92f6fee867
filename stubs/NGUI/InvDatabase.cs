// Stand-in for the UI library's inventory example (InvDatabase): a scene component listing item kinds.
using UnityEngine;
using System.Collections.Generic;

public class InvDatabase : MonoBehaviour
{
	private static List<InvDatabase> mList = new List<InvDatabase>();

	// An item's full ID is (databaseID << 16) | id16.
	public int databaseID;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	/// <summary>
	/// The enabled databases in the scene.
	/// </summary>
	public static List<InvDatabase> list
	{
		get
		{
			mList.RemoveAll(pDatabase => pDatabase == null);
			return mList;
		}
	}

	void OnEnable()
	{
		mList.Add(this);
	}

	void OnDisable()
	{
		mList.Remove(this);
	}

	public static InvBaseItem FindByID(int pId)
	{
		int databaseId = pId >> 16;
		int id16 = pId & 0xFFFF;
		foreach (InvDatabase database in list)
		{
			if (database.databaseID != databaseId) continue;
			foreach (InvBaseItem item in database.items)
			{
				if (item.id16 == id16) return item;
			}
		}
		return null;
	}
}
