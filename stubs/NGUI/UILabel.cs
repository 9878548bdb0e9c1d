// Stand-in for the NGUI plug-in's UILabel (NGUI is not on any registry): a text widget printed with a UIFont.
using UnityEngine;

public class UILabel : UIWidget
{
	[SerializeField] UIFont mFont;
	[SerializeField] string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public UIFont font
	{
		get { return mFont; }
		set { mFont = value; }
	}

	// Printed size of the text in units of the font size; (1, 1) with no font or no text, as in NGUI.
	public Vector2 relativeSize
	{
		get
		{
			if (mFont == null || string.IsNullOrEmpty(mText)) return new Vector2(1f, 1f);
			return mFont.CalculatePrintedSize(mText);
		}
	}
}
