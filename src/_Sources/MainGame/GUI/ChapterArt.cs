/*
 * Component exposing an array of statue objects for inspector assignment.
 */
using UnityEngine;

public class ChapterArt : MonoBehaviour {

    public GameObject[] statues;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
