/*
 * Manages the gifts room. On enable it reads the active player's data, enables one trophy button
 * per completed chapter and shows the default text. On disable it turns every button off again.
 * Hovering a trophy shows which chapter earns it. Leaving returns either to the running level or
 * to the main menu, depending on whether PlayGameScene is active.
 */
using UnityEngine;

public class GiftsController : MonoBehaviour {
    public TrophyImageButton[] giftsButtons;
    public UILabel nameLabel;
    public UILabel descriptionLabel;
    private PlayerData activePlayer;

    void OnDisable()
    {
      foreach (TrophyImageButton g in giftsButtons)
        {
            g.isEnabled = false;
        }
    }
    // Use this for initialization
    void OnEnable () 
    {
        activePlayer = UserProfiles.GetActivePlayerData();
        ActivateGifts(); 
        ShowDefaultDescription();
    }

    void ActivateGifts()
    {
        // Every button is cleared first so nothing stays enabled from an earlier visit.
        foreach(TrophyImageButton g in giftsButtons)
        {
            g.isEnabled = false;
        }
        if (!MainGameController.Instance.PlayGameScene.activeSelf)
        {
            Debug.Log(activePlayer.a_maxChapter);
            // Enables indices 0 to a_maxChapter-2, skipping the chapter in progress; for example,
            // a_maxChapter 4 enables buttons 0, 1 and 2. a_maxChapter must not exceed the number
            // of buttons.
            for (int i = 0; i < activePlayer.a_maxChapter; i++)
            {
                if(i != activePlayer.a_maxChapter-1)
                    giftsButtons[i].isEnabled = true;
            }
            // Finishing the game unlocks every trophy, whatever the chapter.
            if (activePlayer.FinishedGame )
            {
                foreach (TrophyImageButton g in giftsButtons)
                {
                    g.isEnabled = true;
                }
            }
        }
        else
        {
            for (int i = 0; i < activePlayer.a_maxChapter; i++)
            {
                if (i != activePlayer.a_maxChapter-1)
                    giftsButtons[i].isEnabled = true;
            }
            if (activePlayer.FinishedGame)
            {
                foreach (TrophyImageButton g in giftsButtons)
                {
                    g.isEnabled = true;
                }
            }
            // During play, the current chapter's trophy is also unlocked and its background is
            // told to move to its trophy position. This requires a_maxChapter to be at least 1.
            giftsButtons[activePlayer.a_maxChapter-1].isEnabled = true;
            giftsButtons[activePlayer.a_maxChapter - 1].transform.GetChild(0).GetComponent<TrophyBackground>().MoveToTrophyPosition();
        }
    }

    public void ShowDescription(TrophyHover.TrophyType trophy)
    {
        // Trophy values map to chapters 1 to 9 in the order listed; any other value leaves the
        // label unchanged.
        switch (trophy)
        {
            case TrophyHover.TrophyType.FiveTimesTothem:
                descriptionLabel.text = Texts.ForCompletingChapter + " " + 1;
                break;
            case TrophyHover.TrophyType.Points250k:
                descriptionLabel.text =  Texts.ForCompletingChapter + " " + 2;
                break;
            case TrophyHover.TrophyType.Points500k:
                descriptionLabel.text = Texts.ForCompletingChapter + " " + 3;
                break;
            case TrophyHover.TrophyType.Points1kk:
                descriptionLabel.text = Texts.ForCompletingChapter + " " + 4;
                break;
            case TrophyHover.TrophyType.FinishedGame:
                descriptionLabel.text = Texts.ForCompletingChapter + " " + 5;
                break;
            case TrophyHover.TrophyType.ThreeTimesOneColor:
                descriptionLabel.text = Texts.ForCompletingChapter + " " + 6;
                break;
            case TrophyHover.TrophyType.FiveTimesOneColor:
                 descriptionLabel.text = Texts.ForCompletingChapter + " " + 7;
                break;
            case TrophyHover.TrophyType.Combo10PerMove:
                descriptionLabel.text = Texts.ForCompletingChapter + " " + 8;
                break;
            case TrophyHover.TrophyType.Combo15PerMove:
                descriptionLabel.text = Texts.ForCompletingChapter + " " + 9;
                break;
        }
    }

    public void GoToMainMenu()
    {
        if (MainGameController.Instance.PlayGameScene.activeSelf)
        {
            // Requires an object named LevelController in the scene; it is told to resume before
            // the game scene is loaded again.
            GameObject.Find("LevelController").GetComponent<LevelController>().ContinueAfterGiftsScene();
            MainGameController.Instance.LoadGame();
        }
        else
        {
            MainGameController.Instance.LoadMainMenu();
        }
         
    }
    public void ShowDefaultDescription()
    {
        nameLabel.text = Texts.localization.GetValue("Label", "GiftsRoom");
        descriptionLabel.text = Texts.localization.GetValue("Label", "DefaultGiftsSoryText");
    }
  
}
