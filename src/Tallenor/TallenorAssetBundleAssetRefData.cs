/// <summary>
/// An asset of an asset bundle; the bundles are packed into the resources, so the asset loads by
/// its name.
/// </summary>
public class TallenorAssetBundleAssetRefData<T> : TallenorAssetRefData where T : UnityEngine.Object
{
	private string mAssetName;
	private T mAsset;
	
	public TallenorAssetBundleAssetRefData(string pAssetName)
	{
		mAssetName = pAssetName;
	}
	
	public override UnityEngine.Object LoadAsset()
	{
		if (mAsset == null)
		{
			mAsset = UnityEngine.Resources.Load(mAssetName, typeof(T)) as T;
		}
		return mAsset;
	}
	
	public override void UnloadAsset()
	{
		UnityEngine.Resources.UnloadAsset(mAsset);
		mAsset = null;
	}
}
