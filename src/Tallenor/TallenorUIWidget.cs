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
	
	protected void Awake()
	{
		Init();
	}
	
	protected void OnClick()
	{
		if (!enabled)
			return;
		
		if (onWidgetClicked != null)
			onWidgetClicked(this);
	}
	
	protected void OnPress(bool pIsDown)
	{
		if (!enabled)
			return;
		
		if (onWidgetPressed != null)
			onWidgetPressed(this, pIsDown);
	}
	
	#endregion
	
	protected virtual void Init()
	{
		if (target == null) {
			target = GetComponentInChildren<UISprite>();
		}
	}
	
	public virtual bool Pressed {
		get {
			return mIsPressed;
		}
		set {
			mIsPressed = value;
		}
	}
	
	public virtual int Depth {
		get {
			return target.depth;
		}
		set {
			target.depth = value;
		}
	}
	
	/// <summary>
	/// Shows a sprite on the target; an empty name keeps the current sprite.
	/// </summary>
	protected void ShowSprite(UISprite pSprite, string pSpriteName)
	{
		if (pSprite == null || string.IsNullOrEmpty(pSpriteName))
			return;
		
		pSprite.spriteName = pSpriteName;
		if (pixelSnap) {
			pSprite.MakePixelPerfect();
		}
	}
}
