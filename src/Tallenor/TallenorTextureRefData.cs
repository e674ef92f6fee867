using UnityEngine;
using System.IO;

/// <summary>
/// A texture from a local file (a path behind the local path protocol header) or from the
/// resources.
/// </summary>
public class TallenorTextureRefData : TallenorAssetRefData
{
	private string mPath;
	private Texture2D mTexture;
	private bool mIsLocalFile;
	
	public TallenorTextureRefData(string pPath, int pId)
	{
		mPath = pPath;
		mIsLocalFile = !string.IsNullOrEmpty(pPath) && pPath.StartsWith(TallenorPlatformSpecialSettings.LocalPathProtocalHeader);
	}
	
	public override Object LoadAsset()
	{
		if (mTexture != null)
			return mTexture;
		
		if (mIsLocalFile) {
			string filePath = mPath.Substring(TallenorPlatformSpecialSettings.LocalPathProtocalHeader.Length);
			if (!File.Exists(filePath))
				return null;
			
			mTexture = new Texture2D(2, 2);
			mTexture.LoadImage(File.ReadAllBytes(filePath));
		} else {
			mTexture = Resources.Load(mPath, typeof(Texture2D)) as Texture2D;
		}
		return mTexture;
	}
	
	public override void UnloadAsset()
	{
		if (mTexture == null)
			return;
		
		if (mIsLocalFile) {
			Object.Destroy(mTexture);
		} else {
			Resources.UnloadAsset(mTexture);
		}
		mTexture = null;
	}
}
