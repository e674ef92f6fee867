// Stand-in for the tween library's named path (iTweenPath): a level's path nodes found by name.
using UnityEngine;
using System.Collections.Generic;

public class iTweenPath : MonoBehaviour
{
	public string pathName = string.Empty;
	public List<Vector3> nodes = new List<Vector3>();

	private static List<iTweenPath> mPaths = new List<iTweenPath>();

	void OnEnable()
	{
		mPaths.Add(this);
	}

	void OnDisable()
	{
		mPaths.Remove(this);
	}

	/// <summary>
	/// The nodes of the active path with that name, or null.
	/// </summary>
	public static Vector3[] GetPath(string pName)
	{
		mPaths.RemoveAll(pPath => pPath == null);
		foreach (iTweenPath path in mPaths)
		{
			if (path.pathName == pName) return path.nodes.ToArray();
		}
		return null;
	}
}
