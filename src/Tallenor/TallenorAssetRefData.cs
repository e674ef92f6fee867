/// <summary>
/// A reference to an asset that is loaded when first asked for and can be released again.
/// </summary>
public abstract class TallenorAssetRefData
{
	public abstract UnityEngine.Object LoadAsset();
	
	public abstract void UnloadAsset();
}
