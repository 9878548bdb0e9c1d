/*
 * These tests play the match-3 level through the same path a player takes, using the static
 * `player` and lookups made fresh on each access, so they find the current objects after scene
 * changes and `Host.Reset`. `StartNewGame` brings a profile from the menu past the comics and both
 * tutorials. `TakeAllGold` forces the level to be won by sending every gold cell on its way. Each
 * test then checks labels, board state, the scene reached and what `UserProfiles` saved, including
 * a second start on the same documents folder to check saved progress.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Adventure and Relaxation from the main menu into a match-3 level and on: timer, lives, the end-of-level panel,
// saved progress, the pause dialogs and focus loss.
public class LevelTests : GameTest
{
    static readonly UnityPlayer.Player player = new UnityPlayer.Player(TextWriter.Null);

    static MainGameController Game { get { return MainGameController.Instance; } }
    static LevelController Level { get { return GameObject.Find("LevelController").GetComponent<LevelController>(); } }
    static Board TheBoard { get { return Object.FindObjectOfType<Board>(); } }

    /// <summary>
    /// Finds a label by the name or path that `Player.Find` takes and returns its text.
    /// </summary>
    static string Text(string name)
    {
        return UnityPlayer.Player.Find(name).GetComponent<UILabel>().text;
    }

    // A new player starts Adventure (or Relaxation) from the menu: comics, then level 1-1, whose two tutorials are closed.
    internal static void StartNewGame(bool adventure)
    {
        // A profile is added only when none exists, so a test that stored data beforehand, such as
        // a relaxation score, keeps it.
        if (new UserProfiles().IsEmpty())
            new UserProfiles().AddNewUser("Ann");
        StartGame();
        player.Click(adventure ? "PlayAdventures" : "PlayRelax");
        Assert.Same(GameObject.Find("MainMenuController").GetComponent<MainMenuController>().comicsScreen, Game.currentScene);
        // Six seconds cover the comics before the level's two tutorials, each of which is closed
        // with "Ok".
        Host.Run(6f, 0.1f);
        player.Click("Ok");
        Host.Run(1f);
        player.Click("Ok");
        Host.Run(1f);
    }

    // The board's gold goes the way matched jewels send it (GoldenCell.Die), after the given time of play.
    static void TakeAllGold(float afterSeconds)
    {
        // The cells are copied into a list before the loop, because dying cells can leave
        // `goldHolder` while it is walked. Each cell is set to GOLD first and is then told its
        // grid cell from its rounded local position.
        Host.Run(afterSeconds, 0.1f);
        Board board = TheBoard;
        var gold = board.goldHolder.Cast<Transform>().ToList();
        foreach (Transform cell in gold)
        {
            GoldenCell g = cell.GetComponent<GoldenCell>();
            g.state = GoldenCell.GState.GOLD;
            g.Die(Mathf.RoundToInt(cell.localPosition.x), Mathf.RoundToInt(cell.localPosition.y));
        }
        Host.Run(16f, 0.1f);
    }

    [Fact]
    public void AdventureStartsLevelOneWithItsTimeLivesNotificationAndAHint()
    {
        StartNewGame(true);

        Assert.Same(Game.PlayGameScene, Game.currentScene);
        Assert.Equal("1 - 1", Text("ChapterLabel"));
        Assert.Equal("3", Text("LivesLabel"));
        // The level time of 120 seconds matches the value the level data gives for level 1-1.
        Assert.Equal(120f, TheBoard.levelTime);                  // Data/leveltime.xml, Level="11"
        Assert.True(TheBoard.isActive);
        Host.Run(6f, 0.1f);
        Assert.InRange(Level.timeBar.fillAmount, 0.9f, 0.97f);
        // Exactly two jewels show the hint, the pair of a possible swap.
        Assert.Equal(2, TheBoard.jewelsHolder.Cast<Transform>().Count(t => t.GetComponent<Jewel>().showHint));
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void WonLevelShowsItsPanelSavesBestScoreAndProgressAndGoesOn()
    {
        StartNewGame(true);
        GameObject statue = Level.backgroundHolder.GetComponentInChildren<ChapterArt>().statues[0];

        TakeAllGold(31f);

        EndOfLevelPanel panel = Level.endOfLevelPanel;
        Assert.True(panel.gameObject.activeSelf);
        // The time bonus is 5 points for each second left. For example, an elapsed `startTime` of
        // 40 gives (120 − 40) × 5 = 400.
        int bonus = Mathf.RoundToInt((120f - TheBoard.startTime) * 5);
        Assert.Equal("Chapter 1       Level 1", panel.levelChapterLabel.text);
        Assert.Equal(bonus.ToString(), panel.bonusForTimeLabel.text);
        Assert.Equal(bonus.ToString("0,0"), panel.totalScoreLabel.text);
        Assert.Equal("Best score: " + bonus.ToString("0,0") + "(Ann)", panel.bestScore.text);
        Assert.True(panel.totalScoreLabel.gameObject.activeSelf);
        Assert.False(statue.activeSelf);

        player.Click("Continue");
        Host.Run(1f);
        Assert.Equal("1 - 2", Text("ChapterLabel"));

        // The program starts again with the same documents folder: the saved game continues on the map at level 2.
        Host.Reset();
        // After `Host.Reset`, the same temporary home is still set, so the new start reads the
        // profile saved above.
        StartGame();
        player.Click("PlayAdventures");
        Assert.Equal("Chapter 1     Level 2", Text("MaxChapterLevel"));
        player.Click("ContinueGame");
        Assert.Same(Game.MapScene, Game.currentScene);
        Assert.Equal("Level 1 - 2", Text("ChapterLevel"));
        Assert.True(UnityPlayer.Player.Find("Level2").GetComponent<MapImageButton>().isActive);
        Assert.False(UnityPlayer.Player.Find("Level3").GetComponent<MapImageButton>().isEnabled);
        Assert.Equal(bonus, new UserProfiles().GetScoreData(1, 1, 0, "Ann").score);

        // An earlier level: the warning; keeping the game leaves no level chosen; starting over drops the score.
        player.Click("Level1");
        Assert.Equal("Level 1 - 1", Text("ChapterLevel"));
        // Choosing a level below the maximum asks for confirmation first. "KeepGame" leaves no
        // level chosen, so the next "Play" shows the no-level dialog.
        player.Click("Play");
        Host.Run(1f);                                         // the dialogs fade in
        Assert.NotNull(GameObject.Find("NotMaxLevelDlg"));
        player.Click("KeepGame");
        Host.Run(1f);
        player.Click("Play");
        Host.Run(1f);
        Assert.NotNull(GameObject.Find("NoLevelSelectedDlg"));
        player.Click("NoLevelSelectedDlg/Ok");
        Host.Run(1f);
        player.Click("Level1");
        player.Click("Play");
        Host.Run(1f);
        // "StartOver" begins 1-1 again and resets the saved Adventure score to 0.
        player.Click("StartOver");
        Assert.Same(Game.PlayGameScene, Game.currentScene);
        Assert.Equal("1 - 1", Text("ChapterLabel"));
        Assert.Equal(0, UserProfiles.GetActivePlayerData().a_Score);
    }

    [Fact]
    public void ALevelEndAskedForWhileTheLevelNotificationIsSpelledOutIsRefused()
    {
        StartNewGame(true);
        player.Click("Menu");
        player.Click("Restart");
        player.Click("RestartPanel/Yes");
        // Cheats are turned on and Q is pressed 0.6 s into the restarted level. Five seconds later
        // the level must still be running, with no end panel and no errors.
        MainGameController.cheat = true;
        Host.Run(0.6f);                                           // the level's notification has begun
        Input.PressKey(KeyCode.Q);

        Host.Run(5f);
        Assert.Equal(0, Host.ErrorCount);
        Assert.True(TheBoard.isActive);
        Assert.Equal(1, Game.currentLevel);
        Assert.False(Level.endOfLevelPanel.gameObject.activeSelf);
    }

    [Fact]
    public void TimeOutCostsALifeAndTheLastLifeEndsOnTheYouLoseScreen()
    {
        StartNewGame(true);

        // 125 s is past the 120 s limit, so one life is lost (3 to 2) and the level begins again
        // with `startTime` back at 0.
        Host.Run(125f, 0.1f);
        Assert.Equal("2", Text("LivesLabel"));
        Assert.Equal(0f, TheBoard.startTime);                     // the level again

        // Setting the static `lives` to 1 makes the next timeout the last one, which leads to the
        // lose screen.
        LevelController.lives = 1;
        Host.Run(130f, 0.1f);
        Assert.Same(Game.YouLoseScene, Game.currentScene);
        player.Click("Map");
        Assert.Same(Game.MapScene, Game.currentScene);
    }

    [Fact]
    public void RelaxationHasNoTimerAndAddsTheLevelScoreToItsSavedScore()
    {
        new UserProfiles().AddNewUser("Ann");
        // The preset relaxation score of 1000 shows as "1,000". Adding the board's 300 gives a
        // saved total of 1300, with a full time bar and a time bonus of "0".
        new UserProfiles().SetRelaxScore(1, 1, 1000);
        StartNewGame(false);
        Assert.Equal("1,000", Text("ScoreLabel"));
        Assert.Equal("8", Text("LivesLabel"));
        TheBoard.score = 300;

        TakeAllGold(1f);

        Assert.Equal(1f, Level.timeBar.fillAmount);
        Assert.Equal("0", Level.endOfLevelPanel.bonusForTimeLabel.text);
        Assert.Equal("1,300", Level.endOfLevelPanel.levelScoreLable.text);
        Assert.Equal(1300, new UserProfiles().GetRelaxScore(1, 1));
    }

    [Fact]
    public void PauseDialogsStopTheBoardAndQuitSavesToTheMenu()
    {
        StartNewGame(true);

        Input.PressKey(KeyCode.Escape);
        Host.Run(1f);
        Assert.True(Level.pausePanel.activeSelf);
        Assert.False(TheBoard.isActive);
        // The elapsed time read while paused must be unchanged after visiting the options and
        // refusing a restart, which shows the pause stops the clock.
        float time = TheBoard.startTime;
        player.Click("Options");
        Assert.True(Level.optionsPanel.activeSelf);
        player.Click("OptionsPanel/Ok");
        Host.Run(1f);
        player.Click("Restart");
        player.Click("RestartPanel/No");
        Host.Run(1f);
        Assert.False(Level.restartPanel.activeSelf);
        Assert.Equal(time, TheBoard.startTime);
        Input.PressKey(KeyCode.Escape);
        Host.Run(1f);
        Assert.False(Level.pausePanel.activeSelf);
        Assert.True(TheBoard.isActive);

        player.Click("Menu");
        player.Click("Quit");
        player.Click("QuitPanel/Yes");
        Assert.Same(Game.MainMenuScene, Game.currentScene);
        // Quitting saves progress, and the saved maximum chapter is 1.
        Assert.Equal(1, UserProfiles.GetActivePlayerData().a_maxChapter);
    }

    [Fact]
    public void LosingFocusPausesAndHidesTheJewelsUntilItComesBack()
    {
        StartNewGame(true);
        GameObject jewel = Board.boardItemsMapPosition[Board.jewels, 3, 3];

        // Unity sends OnApplicationFocus to every active object when the window loses or regains focus.
        Level.gameObject.SendMessage("OnApplicationFocus", false);
        Host.Run(2f);
        Assert.True(Level.focusPausePanel.activeSelf);
        Assert.False(TheBoard.isActive);
        Assert.False(jewel.activeSelf);

        Level.gameObject.SendMessage("OnApplicationFocus", true);
        Host.Frame(0.02f);
        Assert.False(Level.focusPausePanel.activeSelf);
        Assert.True(TheBoard.isActive);
        Assert.True(jewel.activeSelf);
    }
}
