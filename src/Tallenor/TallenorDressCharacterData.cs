using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What one character wears: the style items (in the order they were put on) with their model
/// instances, and the skin.
/// </summary>
public class TallenorDressCharacterData
{
	public TallenorDressCharacterData(Transform pCharacter, string pRootBoneName)
	{
		Character = pCharacter;
		StyleItemNames = new List<string>();
		StyleItemDatas = new Dictionary<string, TallenorDressStyleCategoryItemData>();
		StyleItemObjects = new Dictionary<string, GameObject>();
		FindRootBone(pRootBoneName);
	}

	public Transform Character { get; private set; }

	/// <summary>
	/// The bone the items' skins are bound to; the character itself when it has no such bone.
	/// </summary>
	public Transform RootBone { get; private set; }

	public List<string> StyleItemNames { get; private set; }

	public Dictionary<string, TallenorDressStyleCategoryItemData> StyleItemDatas { get; private set; }

	public Dictionary<string, GameObject> StyleItemObjects { get; private set; }

	public string SkinName { get; set; }

	public GameObject SkinObject { get; set; }

	public void FindRootBone(string pRootBoneName)
	{
		RootBone = Character;
		if (string.IsNullOrEmpty(pRootBoneName))
		{
			return;
		}

		foreach (Transform lTrans in Character.GetComponentsInChildren<Transform>(true))
		{
			if (lTrans.name == pRootBoneName)
			{
				RootBone = lTrans;
				return;
			}
		}
	}
}
