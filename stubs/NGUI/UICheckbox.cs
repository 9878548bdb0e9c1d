// Stand-in for the NGUI plug-in's UICheckbox (NGUI is not on any registry): a click toggles it; a change of state
// is sent as functionName(bool) to eventReceiver (this object if none). As in NGUI, a state set before the checkbox
// starts is kept and sent once at its Start; after that, every change is sent at once.
using UnityEngine;

public class UICheckbox : MonoBehaviour
{
	public UISprite checkSprite;            // shown (alpha 1) when checked, hidden (alpha 0) when not
	public GameObject eventReceiver;
	public string functionName = "OnActivate";

	[SerializeField] bool startsChecked = true;
	bool mChecked = true;
	bool mStarted = false;

	public bool isChecked
	{
		get { return mChecked; }
		set { Set(value); }
	}

	void Awake()
	{
		mChecked = startsChecked;
		if (checkSprite != null) checkSprite.alpha = startsChecked ? 1f : 0f;
	}

	void Start()
	{
		if (eventReceiver == null) eventReceiver = gameObject;
		mChecked = !startsChecked;
		mStarted = true;
		Set(startsChecked);
	}

	void OnClick()
	{
		if (enabled) isChecked = !isChecked;
	}

	void Set(bool state)
	{
		if (!mStarted)
		{
			mChecked = state;
			startsChecked = state;
			if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
		}
		else if (mChecked != state)
		{
			mChecked = state;
			if (checkSprite != null) checkSprite.alpha = state ? 1f : 0f;
			if (eventReceiver != null && !string.IsNullOrEmpty(functionName))
				eventReceiver.SendMessage(functionName, mChecked, SendMessageOptions.DontRequireReceiver);
		}
	}
}
