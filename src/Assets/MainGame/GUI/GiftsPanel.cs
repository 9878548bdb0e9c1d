/*
 * Shows the gift for the current chapter with a fixed heading and chapter caption, and can hide
 * every gift object again.
 */
using UnityEngine;

public class GiftsPanel : MonoBehaviour {

    public GameObject[] gifts;
    public UILabel nameLabel;
    public UILabel descriptionLabel;

    public void ActivateGift()
    {
        // Gifts are indexed from zero while chapters start at one, so chapter 3 shows gifts[2].
        NGUITools.SetActive(gifts[MainGameController.Instance.currentChapter - 1], true);

        nameLabel.text = "YOU'VE GOT A GIFT";
        descriptionLabel.text = "For completing chapter " + (MainGameController.Instance.currentChapter);
        
    }

    public void DeactivateTrophy()
    {
        foreach (GameObject trophy in gifts)
            NGUITools.SetActive(trophy, false);
    }

}
