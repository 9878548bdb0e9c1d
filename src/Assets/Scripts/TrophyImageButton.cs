using UnityEngine;

// A trophy (or gift) button of the trophy and gifts rooms. It works like NGUI's UIImageButton (the target
// sprite shows normalSprite, hoverSprite, pressedSprite or disabledSprite), but isEnabled is kept apart from
// the collider: TrophyBackground switches the collider off while a new trophy flies into place, and the
// button stays enabled meanwhile. Disabling the button switches its collider off too, as UIImageButton does,
// so that a trophy not earned yet gets no hover.
public class TrophyImageButton : MonoBehaviour {

	public UISprite target;
	public string normalSprite;
	public string hoverSprite;
	public string pressedSprite;
	public string disabledSprite;

	private bool m_IsEnabled = true;

	public bool isEnabled {
		get { return m_IsEnabled; }
		set {
			m_IsEnabled = value;
			Collider col = collider;
			if(col != null)
				col.enabled = value;
			UpdateImage();
		}
	}

	void OnEnable() {
		UpdateImage();
	}

	void OnHover(bool isOver) {
		if(m_IsEnabled)
			SetSprite(isOver ? hoverSprite : normalSprite);
	}

	void OnPress(bool pressed) {
		if(m_IsEnabled)
			SetSprite(pressed ? pressedSprite : normalSprite);
	}

	void UpdateImage() {
		SetSprite(m_IsEnabled ? normalSprite : disabledSprite);
	}

	void SetSprite(string spriteName) {
		if(target != null && !string.IsNullOrEmpty(spriteName))
			target.spriteName = spriteName;
	}
}
