using UnityEngine;
using System.Collections;

// A card of the memory mini-game (MiniGameBoard). Its face is the sprite of its first child; the card's
// color is that sprite's name, so the two cards of a pair have the same color. RotateCard turns the card face
// up, RotateCardBack turns it face down again after a short look; a turn takes turnTime seconds over frames
// (to edge-on, the face is shown or hidden, then back), and while it turns the card counts itself in
// MiniGameBoard.currentlyRotatingCards, which holds the board still. A card turning back stays faced and
// rotatingBack until it is down.
public class Card : MonoBehaviour {

	public bool faced;
	public bool matched;
	public bool rotatingBack;
	public string color;

	public float turnTime = 0.3f;
	public float lookTime = 0.5f;

	void Start () {
		ReadColor();
		ShowFace(faced);
	}

	public void RotateCard () {
		faced = true;
		ReadColor();
		StartCoroutine(Turn(true, 0f));
	}

	public void RotateCardBack () {
		rotatingBack = true;
		StartCoroutine(Turn(false, lookTime));
	}

	IEnumerator Turn (bool faceUp, float delay) {
		MiniGameBoard.currentlyRotatingCards++;
		if (delay > 0f)
			yield return new WaitForSeconds(delay);

		float time = 0f;
		bool turned = false;
		while (time < turnTime) {
			time += Time.deltaTime;
			float part = Mathf.Clamp01(time / turnTime);
			if (!turned && part >= 0.5f) {
				turned = true;
				ShowFace(faceUp);
			}
			transform.localRotation = Quaternion.Euler(0f, 90f * (1f - Mathf.Abs(2f * part - 1f)), 0f);
			if (time < turnTime)
				yield return null;
		}
		if (!turned)
			ShowFace(faceUp);
		transform.localRotation = Quaternion.identity;

		if (!faceUp) {
			faced = false;
			rotatingBack = false;
		}
		MiniGameBoard.currentlyRotatingCards--;
	}

	void ReadColor () {
		SpriteRenderer face = Face();
		color = (face != null && face.sprite != null) ? face.sprite.name : string.Empty;
	}

	void ShowFace (bool show) {
		SpriteRenderer face = Face();
		if (face != null)
			face.enabled = show;
	}

	SpriteRenderer Face () {
		return transform.childCount > 0 ? transform.GetChild(0).GetComponent<SpriteRenderer>() : null;
	}
}
