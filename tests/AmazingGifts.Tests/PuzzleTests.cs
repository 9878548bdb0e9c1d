/*
 * Plays Puzzles mode through tap, click, key and wait commands on PuzzleBoard's grid; each swap is
 * followed by enough host time for the matching and falling to finish. OpenPuzzle saves a puzzle
 * number for a new profile and opens the mode after its notification has passed. ClearPuzzle
 * computes, from the puzzle number alone, the swaps that clear a placeholder board. The tests
 * check the live board, the active notification letters and the level written to the profiles XML.
 * They cover clearing, a swap with no match, falling with no refill, undo and reset, a lost board,
 * the trophy at puzzle 50 and the pause menu.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using Xunit;

// Puzzles mode (PuzzleController, PuzzleBoard) played from the main menu on the host's placeholder puzzle boards.
public class PuzzleTests : GameTest
{
    readonly UnityPlayer.Player player = new UnityPlayer.Player(TextWriter.Null);

    void Play(params string[] commands)
    {
        foreach (string command in commands)
            player.Run(command);
    }

    // A player whose saved puzzle is n opens Puzzles from the main menu; the level notification has gone by.
    void OpenPuzzle(int n)
    {
        new UserProfiles().AddNewUser("Ann");
        StartGame();
        MainGameController.Instance.puzzleLevel = n;
        MainGameController.Instance.SetData();
        Play("click PlayPuzzles", "wait 5");
    }

    // The key swaps of the placeholder puzzle n (Scene.Prefabs BuildPuzzleBoard), top blocks first.
    void ClearPuzzle(int n)
    {
        // Blocks are dealt in turn over at most three stacks, and block k of stack s is cleared by
        // swapping rows 2k and 2k+1 in one of the stack's three columns. For n = 16: 4 blocks,
        // heights 2,1,1; stack 0 swaps column 2 on rows 2–3, then column 1 on rows 0–1, and stacks
        // 1 and 2 swap columns 3 and 8 on rows 0–1. For n = 50: 10 blocks, heights 4,3,3.
        int blocks = 1 + (n - 1) / 5, stacks = Math.Min(3, blocks);
        var heights = new int[stacks];
        for (int b = 0; b < blocks; b++) heights[b % stacks]++;
        for (int s = 0; s < stacks; s++)
            for (int k = heights[s] - 1; k >= 0; k--)
                Swap(3 * s + (n + s * 2 + k) % 3, 2 * k, 3 * s + (n + s * 2 + k) % 3, 2 * k + 1);
    }

    void Swap(int ax, int ay, int bx, int by)
    {
        // The first tap selects a jewel and the second swaps it; 0.8 s lets the swap, any match
        // and any fall play out.
        Play("tap " + ax + " " + ay, "tap " + bx + " " + by, "wait 0.8");
    }

    static GameObject At(int x, int y)
    {
        // Layer 0 of the static grid, by column and row; a cleared cell holds null.
        return PuzzleBoard.boardItemsMapPosition[0, x, y];
    }

    static PuzzleController Controller()
    {
        return MainGameController.Instance.PuzzleScene.GetComponent<PuzzleController>();
    }

    static string Notification()
    {
        string text = "";
        // Only active children count, one letter each, in sibling order.
        foreach (Transform letter in Controller().notificationPanel)
            if (letter.gameObject.activeSelf)
                text += letter.GetChild(0).GetComponent<UILabel>().text;
        return text;
    }

    static XmlNode SavedPlayer()
    {
        var doc = new XmlDocument();
        // Loads the saved profiles file from the user's Documents folder and returns the Player
        // element marked Active='1'.
        doc.Load(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Torvolor/Amazing Gifts/Data/profiles.xml");
        return doc.SelectSingleNode("Profiles/Player[@Active='1']");
    }

    static int SavedPuzzleLevel()
    {
        // Any SavedPlayer call reloads the file, so this reads the value as last written.
        return int.Parse(SavedPlayer().Attributes["PuzzlesLevel"].Value);
    }

    List<GameObject> Jewels(int fromX, int toX, int fromY, int toY)
    {
        var list = new List<GameObject>();
        // Collects cells column by column, each column from row 0 up; bounds are inclusive and
        // empty cells stay as nulls in the list.
        for (int x = fromX; x <= toX; x++)
            for (int y = fromY; y <= toY; y++)
                list.Add(At(x, y));
        return list;
    }

    [Fact]
    public void PuzzleFromTheMenuIsClearedAndTheNextOneIsSaved()
    {
        new UserProfiles().AddNewUser("Ann");
        StartGame();

        Play("click PlayPuzzles", "wait 1");
        Assert.Same(MainGameController.Instance.PuzzleScene, MainGameController.Instance.currentScene);
        // After one second the level's notification is still showing.
        Assert.Equal("1", Controller().levelLabel.text);
        Assert.Equal(Texts.Level + " 1", Notification());

        // Another 4 s let the notification go before the board can be played.
        Play("wait 4");
        ClearPuzzle(1);
        Play("wait 0.5");
        Assert.Equal(Texts.LevelComplete, Notification());

        Play("wait 4");
        Assert.Equal("2", Controller().levelLabel.text);
        // Clearing the puzzle saves 2 as the next puzzle and builds its board.
        Assert.Equal(2, SavedPuzzleLevel());
        Assert.NotNull(At(0, 0));
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void APuzzleEndAskedForWhileTheLevelNotificationIsSpelledOutIsRefused()
    {
        new UserProfiles().AddNewUser("Ann");
        StartGame();
        MainGameController.cheat = true;
        // cheat lets the Q key ask for the end of the puzzle; at 0.6 s the notification is still
        // being spelled out, so the request is refused.
        Play("click PlayPuzzles", "wait 0.6", "key Q", "wait 5");

        Assert.Equal(0, Host.ErrorCount);
        // The board stays active, and neither the level nor the saved number moves.
        Assert.True(Controller().puzzleBoard.isActive);
        Assert.Equal("1", Controller().levelLabel.text);
        Assert.Equal(1, SavedPuzzleLevel());
    }

    [Fact]
    public void SwapWithoutMatchSwapsBackAndIsNoMove()
    {
        OpenPuzzle(1);
        GameObject left = At(0, 0), right = At(1, 0);

        // Neighbours that form no match.
        Swap(0, 0, 1, 0);

        // Both jewels return to their cells and their positions, and no move is counted.
        Assert.Same(left, At(0, 0));
        Assert.Same(right, At(1, 0));
        Assert.Equal(0f, left.transform.localPosition.x);
        Assert.Equal(0, Controller().puzzleBoard.movesCount);
    }

    [Fact]
    public void MatchesGoJewelsAboveFallAndNoNewOnesCome()
    {
        OpenPuzzle(16);   // 9x4: stack 0 holds two blocks, stacks 1 and 2 one each; 24 jewels
        List<GameObject> upper = Jewels(0, 2, 2, 3);

        Swap(1, 0, 1, 1);   // the key swap of the bottom block of stack 0

        Assert.Equal(upper, Jewels(0, 2, 0, 1));
        // Local positions are in cell units, so the jewel that was in row 3 of column 0 now sits
        // at y 1.
        Assert.Equal(1f, upper[1].transform.localPosition.y);
        Assert.All(Jewels(0, 2, 2, 3), Assert.Null);
        // The bottom block's 3×2 jewels are gone: 24 − 6 = 18.
        Assert.Equal(18, PuzzleBoard.jewelsLeft);
        Assert.Equal(18, Jewels(0, 8, 0, 3).FindAll(j => j != null).Count);
        Assert.Equal(24, Controller().puzzleBoard.jewelsHolder.childCount);   // the removed ones are kept for undo
    }

    [Fact]
    public void UndoTakesBackTheLastMoveAndResetTheWholePuzzle()
    {
        OpenPuzzle(16);
        List<GameObject> start = Jewels(0, 8, 0, 3);
        Swap(1, 0, 1, 1);
        List<GameObject> afterFirst = Jewels(0, 8, 0, 3);
        Swap(3, 0, 3, 1);

        Play("click Undo", "wait 0.5");
        // Undo restores the board exactly as it was after the first swap, and the move count drops
        // to 1.
        Assert.Equal(afterFirst, Jewels(0, 8, 0, 3));
        Assert.Equal(1, Controller().puzzleBoard.movesCount);

        Swap(3, 0, 3, 1);
        Play("click Reset", "wait 0.5");
        // Reset brings back every original jewel object with its position, the full count of 24
        // and zero moves.
        Assert.Equal(start, Jewels(0, 8, 0, 3));
        Assert.Equal(new Vector3(2f, 3f, 0f), At(2, 3).transform.localPosition);
        Assert.Equal(24, PuzzleBoard.jewelsLeft);
        Assert.Equal(0, Controller().puzzleBoard.movesCount);
    }

    [Fact]
    public void NoMovesLeftIsLostAndUndoStillLeadsToTheClearedBoard()
    {
        OpenPuzzle(16);
        Swap(3, 0, 3, 1);
        Swap(8, 0, 8, 1);
        Swap(0, 0, 1, 0);   // a cross-block match: kept
        Swap(1, 2, 2, 2);   // leaves R G G / . G . / . R . / . R .: no swap makes a match
        Play("wait 0.5");

        Assert.Equal(Texts.YouLose, Notification());
        // Six jewels stay in stack 0's columns and none of them can be matched.
        Assert.Equal(6, Jewels(0, 2, 0, 3).FindAll(j => j != null).Count);

        // Two undos take back the last two swaps, leaving only the key swaps of stacks 1 and 2
        // made.
        Play("wait 4", "click Undo", "click Undo", "wait 0.5");
        Swap(1, 0, 1, 1);
        // Once stack 0's bottom block is cleared, its top block falls to rows 0–1, so that block's
        // key swap is made there, in column 2.
        Swap(2, 0, 2, 1);
        Play("wait 0.5");
        Assert.Equal(Texts.LevelComplete, Notification());
        Play("wait 4");
        // Clearing puzzle 16 saves 17.
        Assert.Equal(17, SavedPuzzleLevel());
    }

    [Fact]
    public void FiftiethPuzzleGivesItsTrophyThenPuzzlesStartAgainAtOne()
    {
        OpenPuzzle(50);
        ClearPuzzle(50);

        // The trophy that PuzzleController.TrophyChecker gives for puzzle 50, then the trophy room, then back.
        Assert.True(Controller().trophyPanel.activeSelf);
        // Left10s is the trophy flag that this puzzle sets.
        Assert.True(MainGameController.Instance.player.Left10s);
        Play("click Ok", "wait 1");
        Assert.Same(MainGameController.Instance.TrophyScene, MainGameController.Instance.currentScene);
        Play("click Back", "wait 1");
        Assert.Same(MainGameController.Instance.PuzzleScene, MainGameController.Instance.currentScene);
        Assert.Equal(Texts.LevelComplete, Notification());
        // The trophy is written to the profile's Trophy element.
        Assert.Equal("1", SavedPlayer().SelectSingleNode("Trophy").Attributes["Left10s"].Value);

        Play("wait 4");
        // After puzzle 50 the mode returns to the menu, and the saved level goes back to 1.
        Assert.Same(MainGameController.Instance.MainMenuScene, MainGameController.Instance.currentScene);
        Assert.Equal(1, SavedPuzzleLevel());

        // Cleared again with the trophy held: the treasures are found, and the puzzles start at 1 again.
        MainGameController.Instance.puzzleLevel = 50;
        MainGameController.Instance.SetData();
        Play("click PlayPuzzles", "wait 5");
        ClearPuzzle(50);
        // With the trophy already held, no trophy panel opens, and the treasures message shows
        // instead.
        Assert.False(Controller().trophyPanel.activeSelf);
        Play("wait 2");
        Assert.Equal(Texts.YouHaveFoundYourLostTreasures, Notification());
        Play("wait 4");
        Assert.Equal(1, SavedPuzzleLevel());
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void PauseOptionsAreSavedAndQuitGoesToTheMenu()
    {
        OpenPuzzle(1);

        Play("key Escape", "wait 0.5");
        // Escape opens the pause panel and deactivates the board until the pause is closed.
        Assert.True(Controller().pausePanel.activeSelf);
        Assert.False(Controller().puzzleBoard.isActive);
        Play("click Options", "wait 0.5", "slide MusicSlider 0.2", "click Ok", "wait 0.5");
        // The option set from the pause menu is saved to the profile.
        Assert.Equal(0.2f, new UserProfiles().GetSettingsData().MusicVolume, 3);
        Play("key Escape", "wait 0.5");
        Assert.False(Controller().pausePanel.activeSelf);
        Assert.True(Controller().puzzleBoard.isActive);

        Play("click Menu", "wait 0.5", "click Quit", "wait 0.5", "click Yes", "wait 1");
        Assert.Same(MainGameController.Instance.MainMenuScene, MainGameController.Instance.currentScene);
        // Confirming Quit returns to the main menu and deactivates the puzzle scene.
        Assert.False(MainGameController.Instance.PuzzleScene.activeSelf);
    }
}
