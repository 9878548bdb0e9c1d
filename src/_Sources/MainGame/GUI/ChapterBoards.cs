/*
 * Component exposing an array of board objects for inspector assignment.
 */
using UnityEngine;

public class ChapterBoards : MonoBehaviour {

    public GameObject[] boards;

}
