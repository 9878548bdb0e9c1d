// Stand-in for the NGUI plug-in's UIButton (NGUI is not on any registry): a button that can be switched off;
// as in NGUI, a disabled button has its collider disabled, so it gets no clicks (see UIButtonMessage).
using UnityEngine;

public class UIButton : MonoBehaviour
{
	[SerializeField] bool mEnabled = true;  // used when the object has no collider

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
			mEnabled = value;
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
		}
	}
}
