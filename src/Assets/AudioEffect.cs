using UnityEngine;

// One sound effect (SoundController.effectSoursePref): SoundController sets clip and the AudioSource's volume
// right after making it; at Start it plays the clip on its AudioSource, and when the source has stopped
// playing the effect's GameObject goes.
public class AudioEffect : MonoBehaviour {
	public AudioClip clip;

	AudioSource source;

	void Start () {
		if (clip == null) {
			Destroy (gameObject);
			return;
		}
		source = GetComponent<AudioSource> ();
		source.clip = clip;
		source.Play ();
	}

	void Update () {
		if (source != null && !source.isPlaying)
			Destroy (gameObject);
	}
}
