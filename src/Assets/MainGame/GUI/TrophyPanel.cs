/*
 * Displays one trophy by index: it turns that trophy's object on and fills the name and
 * description labels with the matching texts. DeactivateTrophy hides every trophy object.
 * Activating never hides the others, so showing only one needs DeactivateTrophy first.
 */
using UnityEngine;

public class TrophyPanel : MonoBehaviour {

    public GameObject[] trophies;
    public UILabel nameLabel;
    public UILabel descriptionLabel;

    void Start () {
	
	}

    public void ActivateTrophy(int trophy)
    {
        // The object is shown before the switch, so any index valid for the array shows its object
        // even when no case below matches.
        NGUITools.SetActive(trophies[trophy], true);

        // Indices 0 to 10 map to texts numbered one higher, so index 0 uses Trophy1Name and
        // Trophy1Story. Any other index leaves both labels with their previous text.
        switch (trophy)
        {
            case 0:
                nameLabel.text = Texts.Trophy1Name;
                descriptionLabel.text = Texts.Trophy1Story;
                break;
            case 1:
                nameLabel.text = Texts.Trophy2Name;
                descriptionLabel.text = Texts.Trophy2Story;
                break;
            case 2:
                nameLabel.text = Texts.Trophy3Name;
                descriptionLabel.text = Texts.Trophy3Story;
                break;
            case 3:
                nameLabel.text = Texts.Trophy4Name;
                descriptionLabel.text = Texts.Trophy4Story;
                break;
            case 4:
                nameLabel.text = Texts.Trophy5Name;
                descriptionLabel.text = Texts.Trophy5Story;
                break;
            case 5:
                nameLabel.text = Texts.Trophy6Name;
                descriptionLabel.text = Texts.Trophy6Story;
                break;
            case 6:
                nameLabel.text = Texts.Trophy7Name;
                descriptionLabel.text = Texts.Trophy7Story;
                break;
            case 7:
                nameLabel.text = Texts.Trophy8Name;
                descriptionLabel.text = Texts.Trophy8Story;
                break;
            case 8:
                nameLabel.text = Texts.Trophy9Name;
                descriptionLabel.text = Texts.Trophy9Story;
                break;
            case 9:
                nameLabel.text = Texts.Trophy10Name;
                descriptionLabel.text = Texts.Trophy10Story;
                break;
            case 10:
                nameLabel.text = Texts.Trophy11Name;
                descriptionLabel.text = Texts.Trophy11Story;
                break;
        }
    }

    public void DeactivateTrophy()
    {
        // Hides every entry, so it works without knowing which trophy was shown.
        foreach (GameObject trophy in trophies)
            NGUITools.SetActive(trophy, false);
    }

}
