/*
 * Destroys its own game object 1.9 seconds after it starts.
 */
using UnityEngine;

public class QuickScore : MonoBehaviour {
	void Start () {
        Invoke("DestroyScore",1.9f);
	}

    void DestroyScore() {
        Destroy(this.gameObject);
    }	
}
