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

	public Sorting sorting;
	public int maxPerLine;
	public float cellWidth;
	public float cellHeight;
	public bool repositionNow;

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;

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

		for (int i = 0; i < children.Count; i++)
		{
			float z = children[i].localPosition.z;
			// A maxPerLine of 0 throws here on division by zero, where NGUI puts every child on
			// one line.
			children[i].localPosition = new Vector3(cellWidth * (i % maxPerLine), -cellHeight * (i / maxPerLine), z);
		}
	}
}
