using UnityEngine;

public class PS_F : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		// Draws these particles on the "Foreground" sorting layer.
		particleSystem.renderer.sortingLayerName = "Foreground";
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
