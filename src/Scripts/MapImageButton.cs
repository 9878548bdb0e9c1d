using UnityEngine;

// A level button on the map. Disabled, its collider is off (as NGUI's UIImageButton); isActive marks the selected
// level. Clicking an enabled button selects its level: MapController.SelectLevel clears the other buttons, and
// MapController.SetLevelDescription shows the level's text. The level is the button's place among the children of
// its chapter's button group (child i is level i), which MapController works out from the button itself.
public class MapImageButton : MonoBehaviour
{
	public bool isActive;

	public bool isEnabled
	{
		get { return collider.enabled; }
		set { collider.enabled = value; }
	}

	void OnClick()
	{
		if (!isEnabled)
			return;
		MapController map = FindObjectOfType<MapController>();
		isActive = true;
		map.SelectLevel(gameObject);
		map.SendMessage("SetLevelDescription", gameObject);
	}
}
