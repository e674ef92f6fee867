using UnityEngine;
using System.IO;

/// <summary>
/// A texture from a local file: a path behind the local path protocol header.
/// </summary>
public class TallenorTextureRefData : TallenorAssetRefData
{
	private string mFilePath;
	private Texture2D mTexture;
	
	public TallenorTextureRefData(string pPath, int pId)
	{
		mFilePath = pPath.Substring(TallenorPlatformSpecialSettings.LocalPathProtocalHeader.Length);
	}
	
	public override Object LoadAsset()
	{
		if (mTexture == null && File.Exists(mFilePath))
		{
			mTexture = new Texture2D(2, 2);
			mTexture.LoadImage(File.ReadAllBytes(mFilePath));
		}
		return mTexture;
	}
	
	public override void UnloadAsset()
	{
		Object.Destroy(mTexture);
		mTexture = null;
	}
}
