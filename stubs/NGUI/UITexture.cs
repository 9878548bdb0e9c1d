// Stand-in for the NGUI plug-in's UITexture (NGUI is not on any registry): a widget drawing one texture.
using UnityEngine;

public class UITexture : UIWidget
{
	[SerializeField] Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}
}
