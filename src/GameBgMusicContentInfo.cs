using UnityEngine;

public class GameBgMusicContentInfo
{
	private string mBgMusicName;
	/// <summary>
	/// Volume defaults to 0.7 when the caller does not pass one.
	/// </summary>
	private float mBgMusicVolum = 0.7f;
	
	public GameBgMusicContentInfo( string pBgMusicName , float pBgMusicVolum = 0.7f)
	{
		mBgMusicName = pBgMusicName;
		mBgMusicVolum = pBgMusicVolum;
	}
	
	public string BgMusicName
	{
		get { return mBgMusicName; }
	}
	
	public float BgMusicVolum
	{
		get { return mBgMusicVolum; }	
	}
}
