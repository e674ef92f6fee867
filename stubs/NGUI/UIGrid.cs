// Stand-in for the UI library's grid (UIGrid): lays the active children out in cells, row by row.
using UnityEngine;
using System.Collections.Generic;

public class UIGrid : MonoBehaviour
{
	public enum Sorting
	{
		None,
		Alphabetic,
	}

	public Sorting sorting = Sorting.None;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool repositionNow = false;

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	private void Reposition()
	{
		Transform trans = transform;
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < trans.childCount; i++)
		{
			Transform child = trans.GetChild(i);
			if (child.gameObject.activeSelf) children.Add(child);
		}

		if (sorting == Sorting.Alphabetic)
		{
			children.Sort((pA, pB) => string.CompareOrdinal(pA.name, pB.name));
		}

		// A zero maxPerLine keeps every child on one row.
		for (int i = 0; i < children.Count; i++)
		{
			int column = (maxPerLine > 0) ? i % maxPerLine : i;
			int row = (maxPerLine > 0) ? i / maxPerLine : 0;
			float z = children[i].localPosition.z;
			children[i].localPosition = new Vector3(cellWidth * column, -cellHeight * row, z);
		}
	}
}
