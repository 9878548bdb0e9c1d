// Stand-in for the NGUI plug-in's UIInput (NGUI is not on any registry): a text field shown through its label.
// The label's text at start is the default text, shown while the field is empty; selecting a field that shows the
// default text empties it, as NGUI does. One field is selected at a time (NGUI keeps it in UICamera.selectedObject).
using UnityEngine;

public class UIInput : MonoBehaviour
{
	static UIInput mSelected;

	public UILabel label;
	public int maxChars;                    // 0: no limit

	string mText = "";
	string mDefaultText = "";
	bool mDoInit = true;

	public string text
	{
		get
		{
			if (mDoInit) Init();
			return mText;
		}
		set
		{
			if (mDoInit) Init();
			mText = value ?? "";
			if (maxChars > 0 && mText.Length > maxChars) mText = mText.Substring(0, maxChars);
			if (label != null) label.text = string.IsNullOrEmpty(mText) ? mDefaultText : mText;
		}
	}

	public bool selected
	{
		get { return mSelected != null && mSelected == this; }
		set
		{
			if (value)
			{
				if (selected) return;
				UIInput old = mSelected;
				mSelected = this;
				if (old != null) old.OnSelect(false);
				OnSelect(true);
			}
			else if (selected)
			{
				mSelected = null;
				OnSelect(false);
			}
		}
	}

	void Init()
	{
		mDoInit = false;
		if (label == null) label = GetComponentInChildren<UILabel>();
		if (label != null) mDefaultText = label.text;
	}

	void OnSelect(bool isSelected)
	{
		if (mDoInit) Init();
		if (label == null) return;
		if (isSelected)
		{
			mText = label.text == mDefaultText ? "" : label.text;
			label.text = mText;
		}
		else
		{
			label.text = string.IsNullOrEmpty(mText) ? mDefaultText : mText;
		}
	}

	void OnDisable()
	{
		selected = false;
	}
}
