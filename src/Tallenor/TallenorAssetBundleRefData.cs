using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The icon pack of a model pack: the UI atlases its icons are drawn from, loaded by name and
/// counted by use.
/// </summary>
public class TallenorAssetBundleRefData
{
	private Dictionary<string, UIAtlas> mUiAtlases = new Dictionary<string, UIAtlas>();
	private Dictionary<string, int> mUiAtlasUseCounts = new Dictionary<string, int>();

	public TallenorAssetBundleRefData(string pIconPackInfo)
	{
		IconPackInfo = pIconPackInfo;
	}

	/// <summary>
	/// The model pack the icons belong to.
	/// </summary>
	public string IconPackInfo { get; private set; }

	public UIAtlas UseUiAtlas(string pAtlasName)
	{
		UIAtlas lAtlas;
		if (!mUiAtlases.TryGetValue(pAtlasName, out lAtlas) || lAtlas == null)
		{
			lAtlas = Resources.Load(pAtlasName, typeof(UIAtlas)) as UIAtlas;
			mUiAtlases[pAtlasName] = lAtlas;
		}

		int lCount;
		mUiAtlasUseCounts.TryGetValue(pAtlasName, out lCount);
		mUiAtlasUseCounts[pAtlasName] = lCount + 1;

		return lAtlas;
	}

	public void UnuseUiAtlas(string pAtlasName)
	{
		mUiAtlasUseCounts[pAtlasName]--;
	}

	/// <summary>
	/// Lets go of the atlases no icon uses any more, so the next asset clean-up can unload them.
	/// </summary>
	public void CleanAllUnusedDatas()
	{
		List<string> lUnusedNames = new List<string>();
		foreach (KeyValuePair<string, int> lPair in mUiAtlasUseCounts)
		{
			if (lPair.Value <= 0)
			{
				lUnusedNames.Add(lPair.Key);
			}
		}

		foreach (string lName in lUnusedNames)
		{
			mUiAtlasUseCounts.Remove(lName);
			mUiAtlases.Remove(lName);
		}
	}
}
