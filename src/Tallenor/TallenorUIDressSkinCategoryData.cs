/// <summary>
/// The skin category; its one model category is its own name.
/// </summary>
public class TallenorUIDressSkinCategoryData : TallenorUIDressCategoryData
{
	public TallenorUIDressSkinCategoryData(string pName, TallenorUIFrameSpriteButtonData pUIItemData)
		: base(pName, pUIItemData, new string[] { pName })
	{
	}
}
