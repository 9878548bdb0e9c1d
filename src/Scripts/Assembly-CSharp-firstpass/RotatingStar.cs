using UnityEngine;

public class RotatingStar : MonoBehaviour {

    public float speed = 100.0f;
    public bool direction = true;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Scaled by deltaTime, speed is degrees per second; false reverses the spin.
        if(direction)
            transform.Rotate(Vector3.forward *Time.deltaTime*speed);
        else
            transform.Rotate(-Vector3.forward * Time.deltaTime * speed);
	}
}
