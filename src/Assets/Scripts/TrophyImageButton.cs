using UnityEngine;

// A trophy (or gift) button of the trophy and gifts rooms: an earned one is enabled. isEnabled is kept apart from
// the collider: TrophyBackground switches the collider off while a new trophy flies into place, and the button
// stays enabled meanwhile. Disabling the button switches its collider off too, as NGUI's UIImageButton does,
// so that a trophy not earned yet gets no hover.
public class TrophyImageButton : MonoBehaviour {

	private bool m_IsEnabled = true;

	public bool isEnabled {
		get { return m_IsEnabled; }
		set {
			m_IsEnabled = value;
			Collider col = collider;
			if(col != null)
				col.enabled = value;
		}
	}
}
