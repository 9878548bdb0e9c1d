// Stand-in for the NGUI plug-in's NGUITools (NGUI is not on any registry): SetActive as NGUI 2 does it.
using UnityEngine;

public static class NGUITools
{
	// Deactivating: only the object. Activating: the object, and when none of its children is active (a hierarchy
	// switched off the Unity 3.5 way) all of them too, recursively by the same rule, as NGUI 2 does.
	public static void SetActive(GameObject go, bool state)
	{
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		for (int i = 0; i < t.childCount; i++)
			if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < t.childCount; i++)
			Activate(t.GetChild(i));
	}
}
