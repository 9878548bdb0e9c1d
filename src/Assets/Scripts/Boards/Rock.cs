/*
 * Handles a two-stage obstacle. When Die is called in the ROCK2 state, it drops to ROCK1 and swaps
 * its sprite. When Die is called in the ROCK1 state, the object is destroyed. Both paths spawn
 * destroyingEffect and play sound effect 3.
 */
using UnityEngine;

public class Rock : MonoBehaviour
{

	public enum RState
	{
		ROCK1,
		ROCK2
	}

    public RState state;
    public GameObject destroyingEffect;
    public SpriteRenderer rTexture;
    public Sprite[] rSprites;

	// Use this for initialization
	void Start () 
    {
	}

    public void Die()
    {
        // Resets the tint to opaque white before either branch runs.
        rTexture.color = new Color(1f, 1f, 1f, 1f);
        switch (state)
        {
            case RState.ROCK1:
                Instantiate(destroyingEffect, transform.position - new Vector3(0, 0, 1), transform.rotation);
                Destroy(gameObject);
                break;

            case RState.ROCK2:
                state = RState.ROCK1;
                SetTexture();
                Instantiate(destroyingEffect, transform.position - new Vector3(0, 0, 1), transform.rotation);
                break;
        }
        // This still runs after Destroy in the ROCK1 branch, because Unity defers object
        // destruction until the end of the frame.
        MainGameController.Instance.soundController.PlayEffect(3, false);
    }

    /// <summary>
    /// Uses rSprites[0] for ROCK1 and rSprites[1] for ROCK2.
    /// </summary>
    public void SetTexture()
    {
        switch (state)
        {
            case RState.ROCK1:
                rTexture.sprite = rSprites[0];
                break;
            case RState.ROCK2:
                rTexture.sprite = rSprites[1];
                break;
        }
    }
}
