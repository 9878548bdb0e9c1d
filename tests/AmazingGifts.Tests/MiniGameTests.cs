/*
 * Plays the memory mini-game that ends each chapter, by tapping grid positions through a
 * UnityPlayer.Player and advancing host time between taps. StartLevel saves a position for a new
 * profile and loads the level. Turn, MatchAllPairs and OtherPicture then choose cards by their
 * color in MiniGameBoard's grid. The tests follow what a cleared board sets off: the
 * level-complete notification, a gift or trophy panel when the chapter is new, the room that panel
 * leads to, then the end-of-mini-game panel and the map or menu. Both the live controller and the
 * saved profile are checked.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The memory mini-game, the last level of each chapter: cards turned two at a time, the end-of-mini-game panel,
// the gift of the chapter (Adventure) and the next chapter on the map.
public class MiniGameTests : GameTest
{
    /// <summary>
    /// Output goes to TextWriter.Null; a new Player is made for each test instance.
    /// </summary>
    readonly UnityPlayer.Player player = new UnityPlayer.Player(TextWriter.Null);

    // A saved game at that point (as the map or the level before leave it), then the level starts as from the map.
    static MainGameController StartLevel(bool withTime, int chapter, int level, int maxChapter, int maxLevel)
    {
        // The profile is made before StartGame, so the game starts with an active player.
        new UserProfiles().AddNewUser("Ann");
        StartGame();
        MainGameController game = MainGameController.Instance;
        game.playWithTime = withTime;
        // The order is: choose the mode, UpdateData, then set the position and turn hints off,
        // then SetData saves it all and LoadGame starts the level.
        game.UpdateData();
        game.currentChapter = chapter;
        game.currentLevel = level;
        game.maxChapter = maxChapter;
        game.maxLevel = maxLevel;
        game.sData.ShowHints = false;
        game.SetData();
        game.LoadGame();
        Host.Run(5f);   // the "Bonus level" notification, then the cards can be turned
        return game;
    }

    static MiniGameBoard Memory => Object.FindObjectOfType<MiniGameBoard>();

    /// <summary>
    /// The board's grid is indexed by column, then row.
    /// </summary>
    static Card CardAt((int x, int y) p) => Memory.cardsMapPosition[p.x, p.y];

    static List<(int x, int y)> Cards()
    {
        // Lists every position, row by row, over the board's own cardsX by cardsY size.
        var cards = new List<(int, int)>();
        for (int y = 0; y < Memory.cardsY; y++)
            for (int x = 0; x < Memory.cardsX; x++)
                cards.Add((x, y));
        return cards;
    }

    void Turn((int x, int y) a, (int x, int y) b)
    {
        player.Tap(a.x, a.y);
        // 0.4 s lets the first card finish turning, since a tap on a turning card is ignored; 1.5
        // s covers the comparison and a wrong pair turning back.
        Host.Run(0.4f);
        player.Tap(b.x, b.y);
        Host.Run(1.5f);
    }

    (int x, int y) OtherPicture((int x, int y) card) => Cards().First(c => CardAt(c).color != CardAt(card).color);

    void MatchAllPairs()
    {
        // With each picture on exactly two cards, the First and Last of each color group are a
        // matching pair.
        foreach (var pair in Cards().GroupBy(c => CardAt(c).color).ToList())
            Turn(pair.First(), pair.Last());
    }

    /// <summary>
    /// An object counts only if it is active in the hierarchy and its full path from the root
    /// matches, so an object with the same name elsewhere does not count.
    /// </summary>
    static bool Active(string path) => Object.FindObjectsOfType<Transform>().Any(t => t.gameObject.activeInHierarchy && Path(t) == path);

    /// <summary>
    /// Builds the path from the root down, joined with slashes.
    /// </summary>
    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    static string Label(string name) => UnityPlayer.Player.Find(name).GetComponent<UILabel>().text;

    static string Notification()
    {
        Transform panel = Object.FindObjectOfType<LevelController>().notificationPanel;
        // Joins, in sibling order, the label text under each child of the notification panel,
        // inactive children included.
        return string.Concat(Enumerable.Range(0, panel.childCount).Select(i => panel.GetChild(i).GetChild(0).GetComponent<UILabel>().text));
    }

    [Fact]
    public void AdventureChapterEndsWithItsGiftAndOpensTheNextChapter()
    {
        // Chapter 1, level 5 in adventure mode, reached for the first time, since the maximum
        // equals the current position.
        MainGameController game = StartLevel(true, 1, 5, 1, 5);
        int axes = game.bonuses.Axe;

        var first = (0, 0);
        var wrong = OtherPicture(first);
        Turn(first, wrong);
        Assert.False(CardAt(first).faced || CardAt(wrong).faced);   // a wrong pair turns back
        Assert.False(CardAt(first).matched || CardAt(wrong).matched);

        MatchAllPairs();
        // Matching every pair leaves all cards matched and the shared board state at GAMEOVER.
        Assert.All(Cards(), c => Assert.True(CardAt(c).matched));
        Assert.Equal(MiniGameBoard.MGState.GAMEOVER, MiniGameBoard.currentMGState);
        Host.Run(1f);
        // One second later, the notification reads LevelComplete.
        Assert.Equal(Texts.LevelComplete, Notification());

        Host.Run(4f);
        // Four more seconds bring up chapter 1's gift panel; Ok leads to the gifts room, where
        // only the new gift is enabled.
        Assert.True(Active("LevelController/Panel (GUIfront)/GiftsPanel/Gift1"));
        Assert.Equal("For completing chapter 1", Label("GiftDescription"));
        player.Click("GiftsPanel/Ok");
        Host.Run(1f);
        Assert.Same(game.GiftsScene, game.currentScene);
        Assert.True(UnityPlayer.Player.Find("Gift1").GetComponent<TrophyImageButton>().isEnabled);   // the new gift
        Assert.False(UnityPlayer.Player.Find("Gift2").GetComponent<TrophyImageButton>().isEnabled);

        player.Click("GiftsRoom/Back");
        // Leaving the room returns to the level scene, where the end panel shows the mini-game's
        // 6,000 and the chapter's bonus sprite.
        Host.Run(3.5f);
        Assert.Same(game.PlayGameScene, game.currentScene);
        Assert.Equal("6,000", Label("EndOfMiniGamePanel/LevelScore"));
        Assert.Equal("b_axe", UnityPlayer.Player.Find("EndOfMiniGamePanel/Bonus").GetComponent<UISprite>().spriteName);
        Assert.Equal(axes + 1, game.bonuses.Axe);   // the chapter's bonus
        // The extra axe is saved to the profile as well as kept in memory.
        Assert.Equal(axes + 1, new UserProfiles().GetBonusesData().Axe);
        Assert.Equal("6,000", Label("EndOfMiniGamePanel/TotalScore"));

        player.Click("EndOfMiniGamePanel/Continue");
        // Continue opens the map with chapter 2 enabled and saved as a_maxChapter.
        Assert.Same(game.MapScene, game.currentScene);
        Assert.Equal(2, game.currentChapter);
        Assert.True(UnityPlayer.Player.Find("Chapter2").GetComponent<UIImageButton>().isEnabled);
        Assert.Equal(2, UserProfiles.GetActivePlayerData().a_maxChapter);
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void RelaxationChapterEndsWithThePanelAndOpensTheNextChapter()
    {
        MainGameController game = StartLevel(false, 2, 6, 2, 6);
        int score = game.score;

        MatchAllPairs();
        // In relaxation mode no gift panel appears; 11 s cover the notification and the way to the
        // end panel.
        Host.Run(11f);
        Assert.False(Active("LevelController/Panel (GUIfront)/GiftsPanel"));
        Assert.Same(game.PlayGameScene, game.currentScene);
        // The mini-game adds 6000 to whatever score the level began with.
        Assert.Equal(score + 6000, game.score);
        Assert.Equal(1, game.bonuses.Time);   // chapter 2's bonus: the alarm

        player.Click("EndOfMiniGamePanel/Continue");
        Assert.Same(game.MapScene, game.currentScene);
        Assert.True(UnityPlayer.Player.Find("Chapter3").GetComponent<UIImageButton>().isEnabled);
        Assert.Equal(3, UserProfiles.GetActivePlayerData().r_maxChapter);
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void ReplayedChapterOpensNothingNew()
    {
        // Chapter 1 replayed with chapter 3 already reached.
        MainGameController game = StartLevel(true, 1, 5, 3, 2);

        MatchAllPairs();
        Host.Run(11f);
        Assert.False(Active("LevelController/Panel (GUIfront)/GiftsPanel"));
        Assert.True(Active("LevelController/Panel (GUIfront)/EndOfMiniGamePanel"));
        player.Click("EndOfMiniGamePanel/Continue");
        Assert.Same(game.MapScene, game.currentScene);
        // Finishing an earlier chapter leaves the saved maximums unchanged.
        Assert.Equal(3, game.maxChapter);
        Assert.Equal(2, game.maxLevel);
    }

    [Fact]
    public void LastLevelOfLastChapterFinishesTheGame()
    {
        // The last level of chapter 9, reached for the first time.
        MainGameController game = StartLevel(true, 9, 11, 9, 11);

        MatchAllPairs();
        // Clearing it sets FinishedGame at once and shows the trophy panel before any gift panel.
        Assert.True(game.player.FinishedGame);
        Assert.Equal(Texts.Trophy5Name, Label("TrophyName"));
        player.Click("TrophyPanel/Ok");
        Host.Run(1f);
        Assert.Same(game.TrophyScene, game.currentScene);
        player.Click("TrophyRoom/Back");
        Host.Run(5f);
        // After the trophy room, chapter 9's gift panel follows.
        Assert.True(Active("LevelController/Panel (GUIfront)/GiftsPanel/Gift9"));
        player.Click("GiftsPanel/Ok");
        Host.Run(1f);
        Assert.True(UnityPlayer.Player.Find("Gift9").GetComponent<TrophyImageButton>().isEnabled);
        player.Click("GiftsRoom/Back");
        Host.Run(3f);
        Assert.Equal(1, game.bonuses.Metheor);   // the last chapter's bonus
        Assert.Equal(9, game.maxChapter);

        player.Click("EndOfMiniGamePanel/Continue");
        // Continue now leads to the main menu instead of the map, and FinishedGame is saved.
        Assert.Same(game.MainMenuScene, game.currentScene);
        Assert.True(UserProfiles.GetActivePlayerData().FinishedGame);
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void EachPictureIsOnTwoCardsAndTheBoardWaitsWhileCardsTurn()
    {
        StartLevel(true, 7, 9, 7, 9);

        // Chapter 7's board: 12 cards, 6 pictures, each on exactly two cards.
        Assert.Equal(12, Cards().Count);
        Assert.All(Cards().GroupBy(c => CardAt(c).color), pair => Assert.Equal(2, pair.Count()));
        Assert.Equal(6, Cards().Select(c => CardAt(c).color).Distinct().Count());

        var first = (0, 0);
        var wrong = OtherPicture(first);
        player.Tap(0, 0);
        player.Tap(wrong.x, wrong.y);   // the first card is still turning
        Assert.True(CardAt(first).faced);
        Assert.False(CardAt(wrong).faced);

        Host.Run(0.4f);
        player.Tap(wrong.x, wrong.y);
        Host.Run(0.4f);
        var partner = Cards().First(c => c != first && CardAt(c).color == CardAt(first).color);
        player.Tap(partner.x, partner.y);   // the wrong pair is still up: the board waits until it is down
        Assert.False(CardAt(partner).faced);
        Host.Run(1.5f);
        Assert.False(CardAt(first).faced || CardAt(wrong).faced);

        Turn(first, partner);
        Assert.True(CardAt(first).matched && CardAt(partner).matched);
        player.Tap(0, 0);   // a matched card stays up
        Host.Run(1.5f);
        Assert.True(CardAt(first).faced && CardAt(first).matched);
        // One matched pair does not end the game.
        Assert.NotEqual(MiniGameBoard.MGState.GAMEOVER, MiniGameBoard.currentMGState);
    }
}
