// Stand-in for the NGUI plug-in's UIImageButton (NGUI is not on any registry): a button that shows its state by
// switching the sprite of its target (normal, hover, pressed, disabled); disabled means its collider is disabled.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	[SerializeField] bool mEnabled = true;  // used when the object has no collider
	bool mHovered;

	public bool isEnabled
	{
		get
		{
			Collider col = GetComponent<Collider>();
			// With no collider this stub reports the stored flag, while NGUI reports the button as
			// disabled.
			return col != null ? col.enabled : mEnabled;
		}
		set
		{
			bool was = isEnabled;
			mEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			if (was != value) UpdateImage();
		}
	}

	void Awake()
	{
		if (target == null) target = GetComponentInChildren<UISprite>();
	}

	void OnEnable()
	{
		UpdateImage();
	}

	void OnDisable()
	{
		mHovered = false;
	}

	void UpdateImage()
	{
		if (target != null)
		{
			if (isEnabled) target.spriteName = mHovered ? hoverSprite : normalSprite;
			else target.spriteName = disabledSprite;
		}
	}

	void OnHover(bool isOver)
	{
		mHovered = isOver;
		if (isEnabled && target != null)
			target.spriteName = isOver ? hoverSprite : normalSprite;
	}

	void OnPress(bool pressed)
	{
		if (pressed)
		{
			if (isEnabled && target != null) target.spriteName = pressedSprite;
		}
		else UpdateImage();
	}
}
