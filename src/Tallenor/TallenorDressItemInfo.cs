/// <summary>
/// One catalogue entry: a style item or a skin. The name is also the model's resource name.
/// </summary>
public class TallenorDressItemInfo
{
	public int id;
	public string name;
	public string category;
	public string modelPack;
	public string icon;
	public string iconInUiAtlas;
	public bool isBasic;
}
