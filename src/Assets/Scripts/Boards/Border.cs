/*
 * Component holding a single public isTrigger flag, without behaviour.
 */
using UnityEngine;

public class Border : MonoBehaviour
{
    public bool isTrigger;
}
