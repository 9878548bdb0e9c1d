/*
 * Slides this object back to its parent's local origin after MoveToTrophyPosition, and keeps the
 * parent's collider off while it moves. The collider comes back on when the slide ends or, if the
 * parent button is enabled, when this object is disabled.
 */
using UnityEngine;

public class TrophyBackground : MonoBehaviour {

	private bool move = false;
	private Vector2 lastPos;

	void OnDisable () {
		transform.localPosition = new Vector2(0,0);
		if(transform.parent.GetComponent<TrophyImageButton>().isEnabled == true) {
			if(transform.parent.collider.enabled == false)
				transform.parent.collider.enabled = true;
		}
		move = false;
	}

	void OnEnable () {
	
	}

	void Update () {
		if (move == true) {
			lastPos = transform.localPosition;
			// Moves at 800 units per second toward local zero.
			transform.localPosition = Vector2.MoveTowards(transform.localPosition, new Vector2 (0,0), Time.deltaTime * 800);

			// MoveTowards stops changing the position at its target, so an unchanged position ends
			// the slide.
			if (lastPos == (Vector2)transform.localPosition){
				move = false;
				transform.localPosition = new Vector2(0,0);
				transform.parent.collider.enabled = true;
			}
		}
	}

	public void MoveToTrophyPosition ()
	{
		// Sets the world position, not the local one, so Update slides from there back to the
		// parent's origin.
		transform.position = new Vector2(0,0);
		move = true;
		transform.parent.collider.enabled = false;
	}
}
