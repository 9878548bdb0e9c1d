/*
 * Drives the continue screen. On enable it shows the furthest chapter and level, the score and the
 * chapter name from MainGameController. Its button handlers either resume that progress or reset
 * the profile and start over. A maxLevel of 0 means a chapter not yet begun, so both the display
 * and ContinueSavedGame treat it as level 1 of the next chapter. Dialog panels are toggled through
 * throwaway PanelActivation objects.
 */
using UnityEngine;
using System.Globalization;

public class ContinueScreenController : MonoBehaviour 
{
    public UILabel score;
    public UILabel maxChapterLevel;
    public UILabel chapterName;
    public GameObject m_NewGameDlgPanel;

     void OnEnable()
     {
        // This matches what ContinueSavedGame will set: maxChapter 2 with maxLevel 0 displays
        // Chapter 3, Level 1.
        int maxChapter = MainGameController.Instance.maxLevel == 0 ? MainGameController.Instance.maxChapter + 1 : MainGameController.Instance.maxChapter;
        int maxLevel = MainGameController.Instance.maxLevel == 0 ? 1 : MainGameController.Instance.maxLevel;
         maxChapterLevel.text = Texts.Chapter + " " + maxChapter
             + "     " +Texts.Level+" "+maxLevel;
         // The format pattern is built from the localized divider text, and the invariant culture
         // keeps the result the same on every device locale.
         score.text = MainGameController.Instance.score.ToString("0"+Texts.NumericalDivider+"0",CultureInfo.InvariantCulture);
         chapterName.text = MainGameController.Instance.GetChapterName(maxChapter);
     }
    
    // Update is called once per frame
    void Update () 
    {
    }

    public void ContinueSavedGame()
    {
        if (MainGameController.Instance.maxLevel == 0)
        {
            MainGameController.Instance.maxLevel++;
            MainGameController.Instance.maxChapter++;
            MainGameController.Instance.currentChapter = MainGameController.Instance.maxChapter;
            MainGameController.Instance.currentLevel = MainGameController.Instance.maxLevel;
            MainGameController.Instance.LoadGame();
        }
        else
        {
            MainGameController.Instance.LoadMap();
        }
    }

    public void BeginNewGame()
    {
        // The profile call and UpdateData both run before any field below is read, so the branches
        // read the values as they stand after these two calls.
        new UserProfiles().PlayerBeginsNewGameData(MainGameController.Instance.playerName, MainGameController.Instance.playWithTime);
        MainGameController.Instance.UpdateData();
        // These are the same progression steps as ComicsController.LoadMapScreen, but without its
        // once-only guard.
        if (MainGameController.Instance.currentChapter == MainGameController.Instance.maxChapter && MainGameController.Instance.currentChapter != 9)
        {
            MainGameController.Instance.maxChapter++;
        }
        MainGameController.Instance.currentChapter = MainGameController.Instance.maxChapter;
        if (MainGameController.Instance.maxLevel == 0 && MainGameController.Instance.maxChapter == 1)
        {
            MainGameController.Instance.maxLevel++;
            MainGameController.Instance.currentLevel = MainGameController.Instance.maxLevel;
            MainGameController.Instance.LoadGame();
        }
        else if (MainGameController.Instance.maxLevel == 0 && MainGameController.Instance.maxChapter > 1)
        {
            MainGameController.Instance.maxLevel++;
            MainGameController.Instance.LoadMap();
        }
        else if (MainGameController.Instance.maxLevel > 0 && MainGameController.Instance.currentLevel == MainGameController.Instance.maxLevel)
        {
            MainGameController.Instance.LoadMainMenu();
        }
        else
        {
            MainGameController.Instance.LoadMap();
        }
    }

    public void ReturnToMainMenu()
    {
        MainGameController.Instance.LoadMainMenu();
    }
    /// <summary>
    /// PANELS
    /// </summary>
    public void ActivatePanel(GameObject panel, bool show)
    {
        // Each call creates a new GameObject with a PanelActivation component to show or hide the
        // panel.
        new GameObject("PanelActivation").AddComponent<PanelActivation>().ActivatePanel(panel, show);

    }

    public void OpenBeginNewGameDlg()
    {
        ActivatePanel(m_NewGameDlgPanel, true);
    }

    public void CloseDlg(GameObject g)
    {
        // Closes the parent of the clicked object, so the button must sit directly inside its
        // dialog panel.
        ActivatePanel(g.transform.parent.gameObject, false);
    }

    void OnDisable()
    {
        // Hides the new-game dialog so it starts closed the next time the screen is enabled.
        NGUITools.SetActive(m_NewGameDlgPanel, false);
    }
}
