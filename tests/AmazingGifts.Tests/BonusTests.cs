/*
 * A base class and its tests drive a level the way a player does, through one shared `Player` that
 * runs script commands ("click", "tap x y dx dy", "wait s") against the running game.
 * `LevelTest.StartLevel` writes a fresh profile and settings, starts the game and walks the menu
 * into the chosen level. Each bonus test then snapshots the board map, arms or fires a bonus by
 * clicking its button, and compares the map cell by cell with the snapshot. It also checks what
 * the bonus leaves behind: counts in memory and in the saved profile, the button states and the
 * cursor texture.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityPlayer;
using Xunit;

// A running level, reached as a player does: the saved game's level, main menu -> continue -> map -> play.
public abstract class LevelTest : GameTest
{
    /// <summary>
    /// One player serves every test; its output is discarded into `TextWriter.Null`.
    /// </summary>
    static readonly Player player = new Player(TextWriter.Null);

    /// <summary>
    /// Commands run in the order given, each one finishing before the next starts, so a "wait"
    /// covers only the game time after the commands before it.
    /// </summary>
    protected static void Do(params string[] commands)
    {
        foreach (string command in commands) player.Run(command);
    }

    protected static LevelController Level()
    {
        return GameObject.Find("LevelController").GetComponent<LevelController>();
    }

    /// <summary>
    /// Chapter and level are written to both the current and the maximum fields, so the chosen
    /// level is the furthest one reached and "ContinueGame" leads to it. The final assert fails if
    /// the level has not started after the five seconds of "wait 5".
    /// </summary>
    protected static void StartLevel(int chapter = 1, int level = 1, bool adventure = true, bool hints = false)
    {
        new UserProfiles().AddNewUser("Ann");
        new UserProfiles().SetSettingsData(new SettingsData { ShowHints = hints, NiceCursor = true, MusicVolume = 0.5f, SoundVolume = 0.7f, NatiralSoundVolume = 0.5f });
        StartGame();
        MainGameController game = MainGameController.Instance;
        game.playWithTime = adventure;
        game.currentChapter = game.maxChapter = chapter;
        game.currentLevel = game.maxLevel = level;
        game.SetData();
        Do(adventure ? "click PlayAdventures" : "click PlayRelax", "click ContinueGame", "click Play", "wait 5");
        Assert.Same(game.PlayGameScene, game.currentScene);
    }

    /// <summary>
    /// Reads the saved profile XML from the documents folder, which `GameTest` points at the test's
    /// own temporary home.
    /// </summary>
    protected static string Profile()
    {
        return File.ReadAllText(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments) + "/Torvolor/Amazing Gifts/Data/profiles.xml");
    }

    /// <summary>
    /// A jewel's colour is told by its material's main texture, and those textures are compared by
    /// reference.
    /// </summary>
    protected static Texture Colour(GameObject jewel)
    {
        return jewel.GetComponent<Jewel>().jTexture.material.mainTexture;
    }
}

public class BonusTests : LevelTest
{
    /// <summary>
    /// Each row gives a bonus index, the offset of the tap inside cell 3,5 and the cells it should
    /// take. A horizontal offset picks the row and a vertical one picks the column.
    /// </summary>
    [Theory]
    [InlineData(0, 0f, 0f, "cell")]
    [InlineData(3, 0f, 0f, "square")]
    [InlineData(4, 0.3f, 0f, "row")]
    [InlineData(4, 0f, 0.3f, "column")]
    [InlineData(5, 0f, 0f, "colour")]
    public void ArmedBonusTakesTheItemsWhereTheClickFalls(int bonus, float dx, float dy, string shape)
    {
        StartLevel();
        LevelController level = Level();
        level.AddBonus(bonus);
        // Child 1 of the bonus button holds its count label, which reads "1" after one `AddBonus`.
        Assert.Equal("1", level.bonusesButtons[bonus].transform.GetChild(1).GetComponent<UILabel>().text);
        // `Clone` of the array is shallow, so the snapshot holds the same GameObjects, and
        // `Assert.Same` later shows which cells were replaced.
        var before = (GameObject[,,])Board.boardItemsMapPosition.Clone();
        Texture colour = Colour(before[0, 3, 5]);
        bool[,] sameColour = new bool[8, 8];
        for (int x = 0; x < 8; x++)
            for (int y = 0; y < 8; y++)
                sameColour[x, y] = Colour(before[0, x, y]) == colour;

        Do("click " + Scene.BonusButtonNames[bonus]);
        // While a bonus is armed, the cursor is `cursors[bonus - 1]`, except that bonus 0 also
        // uses `cursors[0]`. For example, bonus 3 shows `cursors[2]`.
        Assert.Same(level.cursors[bonus == 0 ? 0 : bonus - 1], Cursor.texture);
        // `Invariant` keeps the decimal point in "0.3" whatever the current culture is.
        Do(FormattableString.Invariant($"tap 3 5 {dx} {dy}"));

        for (int x = 0; x < 8; x++)
            for (int y = 0; y < 8; y++)
            {
                // For the square, the taken cells are x 2..4 and y 4..6, nine cells around 3,5.
                // For the colour shape, they are every cell whose texture matched cell 3,5 before
                // the tap.
                bool taken = shape == "cell" ? x == 3 && y == 5 : shape == "square" ? Math.Abs(x - 3) <= 1 && Math.Abs(y - 5) <= 1 :
                    shape == "row" ? y == 5 : shape == "column" ? x == 3 : sameColour[x, y];
                // No wait follows the tap, so the taken cells must already be empty, and all
                // others must still hold their old objects.
                if (taken) Assert.Null(Board.boardItemsMapPosition[0, x, y]);
                else Assert.Same(before[0, x, y], Board.boardItemsMapPosition[0, x, y]);
            }
        // Using the last bonus brings its count to 0 in memory and in the profile, hides its
        // button, shows the disabled image and restores `cursors[5]`.
        Assert.Equal(0, level.bData.GetBonusInfo(bonus));
        Assert.False(level.bonusesButtons[bonus].activeSelf);
        Assert.True(level.disabledBonus[bonus].activeSelf);
        Assert.Same(level.cursors[5], Cursor.texture);
        Assert.Equal(0, new UserProfiles().GetBonusesData().GetBonusInfo(bonus));
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void BrushPaintsTheNeighboursInTheClickedColourAndTheyGo()
    {
        StartLevel();
        Level().AddBonus(2);
        var before = (GameObject[,,])Board.boardItemsMapPosition.Clone();

        Do("click Brush", "tap 3 5");

        // The brush takes the 3×3 block around the tap, x 2..4 and y 4..6, scores for it and
        // leaves the far corner 0,0 untouched.
        for (int x = 2; x <= 4; x++)
            for (int y = 4; y <= 6; y++)
                Assert.Null(Board.boardItemsMapPosition[0, x, y]);
        Assert.True(Level().scoreLable.text != "0");
        Assert.Same(before[0, 0, 0], Board.boardItemsMapPosition[0, 0, 0]);
        Assert.Equal(0, Level().bData.Brush);
    }

    [Fact]
    public void ShuffleMeteorRainAndAlarmActAtOnce()
    {
        // Level 1-4 is used here, and one bonus each is added for the three buttons clicked below.
        StartLevel(1, 4);
        LevelController level = Level();
        Board board = UnityEngine.Object.FindObjectOfType<Board>();
        level.AddBonus(6);
        level.AddBonus(7);
        level.AddBonus(1);
        var before = (GameObject[,,])Board.boardItemsMapPosition.Clone();

        Do("click Shuffle");
        // After the shuffle, no jewel-tagged object from the snapshot is left on the map.
        foreach (GameObject old in before)
            Assert.DoesNotContain(old, Board.boardItemsMapPosition.Cast<GameObject>().Where(o => o != null && o.tag == Board.tagJewel));
        // Counting over the whole map gives 63 jewels, one fewer than the 8×8 grid.
        Assert.Equal(63, Board.boardItemsMapPosition.Cast<GameObject>().Count(o => o != null && o.tag == Board.tagJewel));

        before = (GameObject[,,])Board.boardItemsMapPosition.Clone();
        Do("click MeteorRain", "wait 1.5");
        // The map is flattened in row-major order, so `Take(64)` covers exactly layer 0, and some
        // of its cells are empty while meteors land.
        Assert.Contains(Board.boardItemsMapPosition.Cast<GameObject>().Take(64), o => o == null);
        Do("wait 8");
        Assert.Equal(0, EmptyCells());
        // At least one layer-0 cell must now hold an object other than the snapshot's, with `i %
        // 8` as x and `i / 8` as y.
        Assert.Contains(Enumerable.Range(0, 64), i => Board.boardItemsMapPosition[0, i % 8, i / 8] != before[0, i % 8, i / 8]);

        // `startTime` counts elapsed level time. Starting it at 40, the alarm must bring it into
        // 10..12.5, a range that allows for the seconds that pass during the wait.
        board.startTime = 40f;
        Do("click Alarm", "wait 3");
        Assert.InRange(board.startTime, 10f, 12.5f);
        Assert.Equal(0, level.bData.Shuffle + level.bData.Metheor + level.bData.Time);
        Assert.Equal(0, Host.ErrorCount);
    }

    /// <summary>
    /// Counts the empty cells of layer 0 only, using the same `i % 8`, `i / 8` indexing.
    /// </summary>
    static int EmptyCells()
    {
        return Enumerable.Range(0, 64).Count(i => Board.boardItemsMapPosition[0, i % 8, i / 8] == null);
    }

    // 1-1 at seed 1 shows the hint 1,1 1,0: a row of three at the bottom, its cells empty for a moment.
    [Fact]
    public void ShuffleWhileMatchedJewelsAreGoneGivesAFullBoard()
    {
        StartLevel();
        Level().AddBonus(6);
        // This plays the hinted swap. After 0.4 s, the matched row has been removed and not yet
        // refilled.
        Do("tap 1 1", "tap 1 0", "wait 0.4");
        Assert.NotEqual(0, EmptyCells());

        Do("click Shuffle", "wait 1");

        Assert.Equal(0, EmptyCells());
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void MeteorRainWhileMatchedJewelsAreGoneFallsAndLeavesNoBonusArmed()
    {
        StartLevel();
        LevelController level = Level();
        level.AddBonus(7);
        level.AddBonus(0);
        // Meteor rain is fired during that gap. After 8 s the board must be full again, and the
        // used meteor button must be hidden.
        Do("tap 1 1", "tap 1 0", "wait 0.4", "click MeteorRain", "wait 8");
        Assert.Equal(0, EmptyCells());
        Assert.False(level.bonusesButtons[7].activeSelf);

        // A plain swap afterwards must not use up the axe added at the start, which shows that the
        // meteor rain left no bonus armed.
        Do("tap 0 1", "tap 1 1", "wait 3");

        Assert.Equal(1, level.bData.Axe);
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void MeteorRainOnAFallingCascadeLeavesNoJewelCountedAsMoving()
    {
        StartLevel();
        LevelController level = Level();
        level.AddBonus(7);
        level.AddBonus(3);
        // TNT is fired at 3,5, and 0.34 s later the jewels above are still falling, so the moving
        // counter is non-zero.
        Do("click TNT", "tap 3 5", "wait 0.34");
        Assert.NotEqual(0, Board.CurrentlyMovingJewels);

        Do("click MeteorRain", "wait 14");

        Assert.Equal(0, Board.CurrentlyMovingJewels);
        Assert.Equal(0, EmptyCells());
    }

    [Fact]
    public void BonusCountsAreSavedForTheirMode()
    {
        // This starts in Relaxation. The profile keeps separate counts, prefixed "r_" for
        // Relaxation and "a_" for Adventure, so only the "r_" axe count changes.
        StartLevel(adventure: false);

        Level().AddBonus(0);

        Assert.Contains("r_Axe=\"1\"", Profile());
        Assert.Contains("a_Axe=\"0\"", Profile());
    }

    [Fact]
    public void GadgetFallsToTheBottomAndBecomesItsBonus()
    {
        StartLevel(1, 4);
        LevelController level = Level();
        // On level 1-4, cell 6,7 holds a gadget, and the type it grants is read before anything
        // moves.
        int type = (int)Board.boardItemsMapPosition[0, 6, 7].GetComponent<Gadget>().gType;
        level.AddBonus(4);

        // The rocket is tapped with a vertical offset, which clears column 6, so the gadget falls
        // to the bottom.
        Do("click Rocket", "tap 6 3 0 0.3");
        // `had` is read after the tap but before the wait, so only the gadget's own award is
        // counted.
        int had = level.bData.GetBonusInfo(type);
        Do("wait 3");

        Assert.DoesNotContain(Board.boardItemsMapPosition.Cast<GameObject>(), o => o != null && o.tag == Board.tagGadget);
        Assert.Equal(had + 1, level.bData.GetBonusInfo(type));
        Assert.Equal(had + 1, new UserProfiles().GetBonusesData().GetBonusInfo(type));
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void TothemRisesWithRemovedJewelsAndDropsItsGadgetThreeTimesForTheTrophy()
    {
        StartLevel(2, 1, adventure: false);
        LevelController level = Level();
        Assert.True(level.tothem.gameObject.activeSelf);

        for (int drop = 1; drop <= 3; drop++)
        {
            // Each round raises the totem by 150, and after 35 s of play the axe count must equal
            // the number of drops so far.
            level.tothem.MoveUp(150);
            Host.Run(35f, 0.05f);
            Assert.Equal(drop, level.bData.Axe);
        }

        Assert.True(level.trophyPanel.activeSelf);
        Assert.Equal(Texts.Trophy1Name, level.trophyPanel.GetComponent<TrophyPanel>().nameLabel.text);
        Assert.True(MainGameController.Instance.player.FiveTimesTothem);
    }

    [Fact]
    public void TothemGadgetIsOneOfThoseTheChapterHasReached()
    {
        StartLevel(3, 1, adventure: false);
        TothemGadget gadget = Level().tothem.gadget;
        var made = new System.Collections.Generic.HashSet<TothemGadget.TGadgetType>();
        // Twenty random gadgets at chapter 3 must cover exactly AXE and TIME and nothing else.
        for (int i = 0; i < 20; i++)
        {
            gadget.CreateGadget();
            made.Add(gadget.gType);
        }
        Assert.Equal(new[] { TothemGadget.TGadgetType.AXE, TothemGadget.TGadgetType.TIME }, made.OrderBy(t => t));
    }

    [Fact]
    public void TutorialShowsOncePausingTheLevelAndIsRemembered()
    {
        StartLevel(hints: true);
        LevelController level = Level();
        Board board = UnityEngine.Object.FindObjectOfType<Board>();
        Assert.True(level.tutorials[0].activeSelf);
        // While tutorial 0 is open, the elapsed time stays frozen and the menu button is disabled.
        float time = board.startTime;
        Do("wait 2");
        Assert.Equal(time, board.startTime);
        Assert.False(level.menuButton.isEnabled);

        Do("click Ok", "wait 1");
        Assert.True(level.tutorials[1].activeSelf);
        Do("click Ok", "wait 1");
        Assert.DoesNotContain(level.tutorials, t => t.activeSelf);
        Assert.True(board.isActive);

        // Tutorial 5 shows on the first bonus gained but not on the second. The saved flags record
        // tutorials 0, 1 and 5, and not tutorial 3, which never appeared.
        level.AddBonus(0);
        Assert.True(level.tutorials[5].activeSelf);
        Do("click Ok", "wait 1");
        level.AddBonus(0);
        Assert.False(level.tutorials[5].activeSelf);
        TutorialsData saved = UserProfiles.GetTutorialsData();
        Assert.True(saved.tut0 && saved.tut1 && saved.tut5);
        Assert.False(saved.tut3);
    }
}
