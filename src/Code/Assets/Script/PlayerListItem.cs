/*
 * Toggles selection among sibling list entries: clicking an unselected entry first toggles off
 * every selected sibling, then toggles itself on, showing its background only while selected.
 */
using UnityEngine;

public class PlayerListItem : MonoBehaviour
{
    public UILabel playersNameLabel;
    public GameObject buttonBackGround;
    public bool isSelected;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClick()
    {
        if (!isSelected)
        {
            ActivateSelectedPlayer();
        }
    }

    public void ActivateSelectedPlayer()
    {
        for (int i = 0; i < transform.parent.childCount; i++)
        {
            // Expects every child of the same parent to carry a PlayerListItem; skipping itself
            // keeps this entry from being toggled twice.
            if (transform.parent.GetChild(i).GetComponent<PlayerListItem>().isSelected && transform.parent.GetChild(i) != this.transform)
            {
                transform.parent.GetChild(i).GetComponent<PlayerListItem>().ActivateBackGround();
            }
        }

        ActivateBackGround();
    }

    public void ActivateBackGround()
    {
        // This flips the flag rather than setting it, so calling it on a selected sibling
        // deselects it.
        isSelected = !isSelected;
        NGUITools.SetActive(buttonBackGround, isSelected);
    }
}
