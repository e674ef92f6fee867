/*
 * Immutable pair of a background music name and its playback volume, with 0.7 used when no volume
 * is given.
 */
using UnityEngine;

public class GameBgMusicContentInfo
{
	private string mBgMusicName;
	private float mBgMusicVolume = 0.7f;
	
	public GameBgMusicContentInfo( string pBgMusicName , float pBgMusicVolume = 0.7f)
	{
		mBgMusicName = pBgMusicName;
		mBgMusicVolume = pBgMusicVolume;
	}
	
	public string BgMusicName
	{
		get { return mBgMusicName; }
	}
	
	public float BgMusicVolume
	{
		get { return mBgMusicVolume; }	
	}
}
