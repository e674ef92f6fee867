// Stand-in for the UI library's texture widget (UITexture): a texture, its UV rect and shader.
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField] protected Texture mTexture;
	[SerializeField] protected Rect mRect = new Rect(0f, 0f, 1f, 1f);
	[SerializeField] protected Shader mShader;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	public Rect uvRect
	{
		get { return mRect; }
		set { mRect = value; }
	}

	public Shader shader
	{
		get { return mShader; }
		set { mShader = value; }
	}

	public override void MakePixelPerfect()
	{
		if (mTexture != null)
		{
			mWidth = mTexture.width;
			mHeight = mTexture.height;
		}
	}
}
