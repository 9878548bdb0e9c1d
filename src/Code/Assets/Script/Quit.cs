using UnityEngine;

public class Quit : MonoBehaviour
{
    // Use this for initialization
    void Start ()
    {
        Application.Quit();
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
