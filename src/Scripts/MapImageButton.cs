using UnityEngine;

// A level button on the map. It works like NGUI's UIImageButton (the target sprite shows normalSprite,
// hoverSprite, pressedSprite or disabledSprite; a disabled button has its collider off) and has one more state,
// isActive: the selected level, shown with the pressed sprite. Clicking an enabled button selects its level:
// MapController.SelectLevel clears the other buttons, and MapController.SetLevelDescription shows the level's
// text. The level is the button's place among the children of its chapter's button group (child i is level i),
// which MapController works out from the button itself.
public class MapImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	private bool m_IsEnabled = true;
	private bool m_IsActive;

	public bool isEnabled
	{
		get { return m_IsEnabled; }
		set
		{
			m_IsEnabled = value;
			Collider col = collider;
			if (col != null)
				col.enabled = value;
			UpdateImage();
		}
	}

	public bool isActive
	{
		get { return m_IsActive; }
		set
		{
			m_IsActive = value;
			UpdateImage();
		}
	}

	void OnEnable()
	{
		UpdateImage();
	}

	void OnHover(bool isOver)
	{
		if (m_IsEnabled && !m_IsActive)
			SetSprite(isOver ? hoverSprite : normalSprite);
	}

	void OnClick()
	{
		if (!m_IsEnabled)
			return;
		MapController map = FindObjectOfType<MapController>();
		if (map == null)
			return;
		isActive = true;
		map.SelectLevel(gameObject);
		map.SendMessage("SetLevelDescription", gameObject);
	}

	void UpdateImage()
	{
		if (!m_IsEnabled)
			SetSprite(disabledSprite);
		else
			SetSprite(m_IsActive ? pressedSprite : normalSprite);
	}

	void SetSprite(string spriteName)
	{
		if (target != null && !string.IsNullOrEmpty(spriteName))
			target.spriteName = spriteName;
	}
}
