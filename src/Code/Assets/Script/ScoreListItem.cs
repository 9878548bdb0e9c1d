/*
 * Holds label references for one score row: position, name and score.
 */
using UnityEngine;

public class ScoreListItem : MonoBehaviour
{
    public UILabel labelIndex;
    public UILabel labelName;
    public UILabel labelScore;
}
