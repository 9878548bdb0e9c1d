using UnityEngine;


public class DestroyParticles : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Destroys the whole object, not just the component, once playback stops.
		if(!this.particleSystem.isPlaying)
			GameObject.Destroy(this.gameObject);
	}
}
