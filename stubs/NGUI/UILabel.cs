// Stand-in for the UI library's text widget (UILabel): holds its text.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] protected string mText = string.Empty;

	public string text
	{
		get { return mText; }
		set { mText = value; }
	}
}
