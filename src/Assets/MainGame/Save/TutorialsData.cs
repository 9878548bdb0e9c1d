/*
 * Component holding fifteen boolean flags, tut0 to tut14, each starting false; being public
 * fields, they can be set in the inspector or by other scripts.
 */
using UnityEngine;

public class TutorialsData : MonoBehaviour {

    public bool tut0 = false;
    public bool tut1 = false;
    public bool tut2 = false;
    public bool tut3 = false;
    public bool tut4 = false;
    public bool tut5 = false;
    public bool tut6 = false;
    public bool tut7 = false;
    public bool tut8 = false;
    public bool tut9 = false;
    public bool tut10 = false;
    public bool tut11 = false;
    public bool tut12 = false;
    public bool tut13 = false;
    public bool tut14 = false;
}
