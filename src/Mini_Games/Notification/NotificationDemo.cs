using UnityEngine;

public class NotificationDemo : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		Debug.Log(GetComponent<UILabel>().relativeSize);
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
