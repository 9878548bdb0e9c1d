// Stand-in for the NGUI plug-in's UIButtonMessage (NGUI is not on any registry): on its trigger (a click by default)
// sends functionName, with this button's GameObject as argument, to target (and its children if includeChildren).
using System.Collections.Generic;
using UnityEngine;

public class UIButtonMessage : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
		OnMouseOver,
		OnMouseOut,
		OnPress,
		OnRelease,
		OnDoubleClick,
	}

	public GameObject target;
	public string functionName;
	public Trigger trigger = Trigger.OnClick;
	public bool includeChildren = false;

	void OnHover(bool isOver)
	{
		if (enabled && ((isOver && trigger == Trigger.OnMouseOver) || (!isOver && trigger == Trigger.OnMouseOut))) Send();
	}

	void OnPress(bool isPressed)
	{
		if (enabled && ((isPressed && trigger == Trigger.OnPress) || (!isPressed && trigger == Trigger.OnRelease))) Send();
	}

	void OnClick()
	{
		if (enabled && trigger == Trigger.OnClick) Send();
	}

	void OnDoubleClick()
	{
		if (enabled && trigger == Trigger.OnDoubleClick) Send();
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

		if (includeChildren)
		{
			// Like NGUI: the active objects of target's hierarchy, gathered before anything is sent.
			List<GameObject> all = new List<GameObject>();
			Gather(target.transform, all);
			foreach (GameObject go in all) go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
		}
		else target.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
	}

	static void Gather(Transform t, List<GameObject> all)
	{
		if (!t.gameObject.activeInHierarchy) return;
		all.Add(t.gameObject);
		for (int i = 0; i < t.childCount; i++) Gather(t.GetChild(i), all);
	}
}
