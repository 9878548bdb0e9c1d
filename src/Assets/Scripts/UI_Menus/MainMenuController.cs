/*
 * Handles the main menu's buttons: each public method either opens a dialog through a new
 * PanelActivation object or asks MainGameController to load a screen. Playing, puzzles, high
 * scores, trophies and gifts first go through HasPlayer, which refreshes the player data and, when
 * there is no active player, opens the choose-player dialog and stops the action. Help and Exit
 * need no player.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour {
    public UILabel helloLabel;

    public GameObject chosePlayerDlg;
    public GameObject settingsDlg;
    public GameObject highScoresDlg;

    public GameObject comicsScreen;
    public GameObject continueScreen;
    public GameObject helpScreen;
    public GameObject quitScreen;

    public void ActivatePanel(GameObject panel, bool show)
    {
        // Each call makes a new GameObject named PanelActivation and hands the panel to its
        // component, which does the showing or hiding.
        new GameObject("PanelActivation").AddComponent<PanelActivation>().ActivatePanel(panel, show);
    }

    public void CloseDlg(GameObject button)
    {
        // Works for any button whose parent object is the dialog to close, so a close button must
        // sit directly under its dialog.
        ActivatePanel(button.transform.parent.gameObject, false);
    }

    public void UpdateHelloLable()
    {
        // The data is refreshed first so the label names the current active player; with none, it
        // shows the no-player text instead of the greeting.
        MainGameController.Instance.UpdateData();
        PlayerData player = MainGameController.Instance.player;
        helloLabel.text = player == null ? Texts.ThereIsNoActivePlayer : Texts.HelloPlayer + " " + player.name;
    }

    public void PlayAdventures()
    {
        PlayGame(true);
    }

    public void PlayRelax()
    {
        PlayGame(false);
    }

    // A saved game goes to the continue screen, a new one to the comics.
    void PlayGame(bool withTime)
    {
        // Set before HasPlayer because HasPlayer's UpdateData loads the data for this mode; the
        // flag stays set even when there is no player and the method stops.
        MainGameController.Instance.playWithTime = withTime;
        if (!HasPlayer())
            return;
        // A maxChapter of 0 means no chapter reached yet in this mode, so the comics start the
        // game; 1 or more opens the continue screen.
        MainGameController.Instance.LoadScreen(MainGameController.Instance.maxChapter == 0 ? comicsScreen : continueScreen);
    }

    public void PlayPuzzles()
    {
        if (HasPlayer())
            MainGameController.Instance.LoadPuzzleScreen();
    }

    public void ChoosePlayer()
    {
        ActivatePanel(chosePlayerDlg, true);
    }

    public void Settings()
    {
        ActivatePanel(settingsDlg, true);
    }

    public void Score()
    {
        if (HasPlayer())
            ActivatePanel(highScoresDlg, true);
    }

    public void Trophy()
    {
        if (HasPlayer())
            MainGameController.Instance.LoadTrophyRoom();
    }

    public void Gifts()
    {
        if (HasPlayer())
            MainGameController.Instance.LoadGiftsScreen();
    }

    public void Help()
    {
        MainGameController.Instance.LoadScreen(helpScreen);
    }

    public void Exit()
    {
        MainGameController.Instance.LoadScreen(quitScreen);
    }

    // Loads the active player's data for the chosen mode; with no player the choose-player dialog opens.
    bool HasPlayer()
    {
        MainGameController.Instance.UpdateData();
        if (MainGameController.Instance.player != null)
            return true;
        ChoosePlayer();
        return false;
    }
}
