/// <summary>
/// A dress category covering the model categories passed in, unlike the skin category, whose one
/// category is its name.
/// </summary>
public class TallenorUIDressStyleCategoryData : TallenorUIDressCategoryData
{
	public TallenorUIDressStyleCategoryData(string pName, TallenorUIFrameSpriteButtonData pUIItemData, string[] pCategories)
		: base(pName, pUIItemData, pCategories)
	{
	}
}
