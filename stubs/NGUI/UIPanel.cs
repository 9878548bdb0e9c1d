// Stand-in for the NGUI plug-in's UIPanel (NGUI is not on any registry): the panel holding widgets, with its alpha.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	[SerializeField] float mAlpha = 1f;

	public float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}
}
