using UnityEngine;

/// <summary>
/// A widget showing its content data on the target sprite. Clicks and presses come from NGUI's
/// OnClick / OnPress messages; the pressed look is set by the listeners through Pressed.
/// </summary>
public abstract class TallenorUIWidget<T> : MonoBehaviour where T : TallenorUIWidgetData, new()
{
	public System.Action<TallenorUIWidget<T>> onWidgetClicked;
	public System.Action<TallenorUIWidget<T>, bool> onWidgetPressed;
	
	public T contentData = new T();
	public UISprite target;
	public bool pixelSnap;
	
	private bool mIsPressed;
	
	#region MonoBehaviour
	
	void Awake()
	{
		Init();
	}
	
	void OnClick()
	{
		if (onWidgetClicked != null)
			onWidgetClicked(this);
	}
	
	void OnPress(bool pIsDown)
	{
		if (onWidgetPressed != null)
			onWidgetPressed(this, pIsDown);
	}
	
	#endregion
	
	protected virtual void Init()
	{
		if (target == null)
			target = GetComponentInChildren<UISprite>();
	}
	
	public bool Pressed
	{
		get
		{
			return mIsPressed;
		}
		set
		{
			mIsPressed = value;
			UpdateSprite();
		}
	}
	
	public virtual int Depth
	{
		get
		{
			return target.depth;
		}
		set
		{
			target.depth = value;
		}
	}
	
	protected virtual void UpdateSprite()
	{
	}
	
	// an empty name keeps the current sprite
	protected static void ShowSprite(UISprite pSprite, string pSpriteName)
	{
		if (!string.IsNullOrEmpty(pSpriteName))
			pSprite.spriteName = pSpriteName;
	}
}
