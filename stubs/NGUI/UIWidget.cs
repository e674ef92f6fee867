// Stand-in for the UI library's widget base (UIWidget): keeps size, depth and colour; nothing is drawn.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;
	[SerializeField] protected Color mColor = Color.white;

	public int width
	{
		get { return mWidth; }
		set { mWidth = value; }
	}

	public int height
	{
		get { return mHeight; }
		set { mHeight = value; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public void SetDimensions(int pWidth, int pHeight)
	{
		mWidth = pWidth;
		mHeight = pHeight;
	}

	/// <summary>
	/// Sprites and labels keep their size; a texture takes its texture's size.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
	}
}
