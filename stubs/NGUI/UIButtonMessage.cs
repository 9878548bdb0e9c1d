// Stand-in for the NGUI plug-in's UIButtonMessage (NGUI is not on any registry): on a click sends functionName, with
// this button's GameObject as argument, to target.
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	void OnClick()
	{
		if (enabled) Send();
	}

	// A disabled button (collider off) receives no events in NGUI.
	bool ButtonDisabled()
	{
		Collider col = GetComponent<Collider>();
		if (col != null && !col.enabled) return true;
		UIButton button = GetComponent<UIButton>();
		if (button != null && !button.isEnabled) return true;
		UIImageButton imageButton = GetComponent<UIImageButton>();
		if (imageButton != null && !imageButton.isEnabled) return true;
		return false;
	}

	void Send()
	{
		if (string.IsNullOrEmpty(functionName) || ButtonDisabled()) return;
		if (target == null) target = gameObject;
		target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
