/*
 * Plays a sprite-sheet animation by stepping the texture offset and scale of two materials through
 * a grid of tiles while isActive is true. Switching it off restores a fixed default offset and
 * scale.
 */
using UnityEngine;

public class TiledAnimation : MonoBehaviour
{
	public Renderer blick;
	public Renderer jewel;

	private Renderer hoverBlick;

    public int uvAnimationTileX;
    public int uvAnimationTileY;
    public float framesPerSecond;

    public bool isActive { 
		get {return m_IsActive;}
		set{
			// The reset runs before the flag changes, and only on deactivation.
			if (!value)
				SetDefaultValues ();
			m_IsActive = value;
		}
	}

	private bool m_IsActive = false;
	
	void Start () {
		SetDefaultValues ();
	}

	public void SetDefaultValues (){
		jewel.material.SetTextureOffset ("_MainTex", new Vector2(1,0.05f));
		jewel.material.SetTextureScale("_MainTex", new Vector2 (1,0.05f));
		
		blick.material.SetTextureOffset ("_AlphaTex", new Vector2(1,0.05f));
		blick.material.SetTextureScale("_AlphaTex", new Vector2 (1,0.05f));
	}

	void Update()
	{
		if (isActive == true)
			Animate ();
	}

	/// <summary>
	/// Both tile counts must be non-zero, or the modulo and the size division fail.
	/// </summary>
	void Animate ()
	{
		// Calculate index
		int index = Mathf.RoundToInt(Time.time * framesPerSecond);
		// repeat when exhausting all frames
		index = index % (uvAnimationTileX * uvAnimationTileY);
		// Size of every tile
		Vector2 size = new Vector2(1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
		
		// split into horizontal and vertical index
		float uIndex = index % uvAnimationTileX;
		// Integer division gives the row. For example, 4x2 tiles at 10 fps and time 1.3 s give
		// index 13 % 8 = 5, u 1, v 1 and offset (0.25, 0.5).
		float vIndex = index / uvAnimationTileX;
		
		// build offset
		Vector2 offset = new Vector2 (uIndex * size.x, 1.0f - vIndex * size.y);
		
		jewel.material.SetTextureOffset ("_MainTex", offset);
		jewel.material.SetTextureScale ("_MainTex", size);
		
		blick.material.SetTextureOffset ("_AlphaTex", offset);
		blick.material.SetTextureScale ("_AlphaTex", size);

	}
}
