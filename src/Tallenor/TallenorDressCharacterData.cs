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
		RootBone = TallenorGlobalDefs.FindBone(pCharacter, pRootBoneName);
	}

	public Transform Character { get; private set; }

	// the bone the items' skins are bound to
	public Transform RootBone { get; private set; }

	public List<string> StyleItemNames { get; private set; }

	public Dictionary<string, TallenorDressStyleCategoryItemData> StyleItemDatas { get; private set; }

	public Dictionary<string, GameObject> StyleItemObjects { get; private set; }

	public string SkinName { get; set; }

	public GameObject SkinObject { get; set; }
}
