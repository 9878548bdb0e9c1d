using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The match-3 board's rules: swaps, matches and their score, falling and refill, gold, rocks and ice, no moves left.
public class BoardTests : GameTest
{
    /// <summary>
    /// Its console output goes to TextWriter.Null, so taps print nothing.
    /// </summary>
    static readonly UnityPlayer.Player player = new UnityPlayer.Player(TextWriter.Null);

    static GameObject[,,] Map { get { return Board.boardItemsMapPosition; } }

    // Loads the level in Adventure (hints off) and plays until the start notification has gone.
    static Board PlayLevel(int chapter, int level)
    {
        // The game needs a profile before the menu will start a level.
        new UserProfiles().AddNewUser("Ann");
        StartGame();
        MainGameController game = MainGameController.Instance;
        // true is Adventure, with its timer.
        game.playWithTime = true;
        game.UpdateData();
        // With hints off, no tutorial panel opens and pauses the board.
        game.sData.ShowHints = false;
        game.currentChapter = game.maxChapter = chapter;
        game.currentLevel = game.maxLevel = level;
        game.LoadGame();
        // Five seconds in 0.1 s steps.
        Host.Run(5f, 0.1f);
        Board board = Object.FindObjectOfType<Board>();
        Assert.True(board.isActive);
        return board;
    }

    static Jewel JewelAt(int x, int y)
    {
        return Map[Board.jewels, x, y].GetComponent<Jewel>();
    }

    // Colours every jewel (x + 2y) % 4: no three in a line and no swap that makes one; colours 4 and 5 are left for
    // the cells a test sets with "x,y=colour".
    static void Paint(Board board, params string[] cells)
    {
        for (int x = 0; x < board.boardSizeX; x++)
            for (int y = 0; y < board.boardSizeY; y++)
                if (Map[Board.jewels, x, y] != null && Map[Board.jewels, x, y].tag == Board.tagJewel)
                    JewelAt(x, y).CreateJewel(board.jSprites[(x + 2 * y) % 4]);
        foreach (string cell in cells)
        {
            // "2,1=4" splits into [2, 1, 4]: x, y, colour.
            int[] v = cell.Split(',', '=').Select(int.Parse).ToArray();
            JewelAt(v[0], v[1]).CreateJewel(board.jSprites[v[2]]);
        }
    }

    static string[] TripletScores()
    {
        return UnityPlayer.Player.ActiveObjects().Where(o => o.name == "TripletScore(Clone)")
            .Select(o => o.transform.GetChild(0).GetComponent<UILabel>().text).ToArray();
    }

    [Fact]
    public void OnlyNeighbourSwapsThatMatchStayAndChainsMultiplyTheScore()
    {
        Board board = PlayLevel(1, 1);
        // Swapping 2,0 with 2,1 brings colour 4 into the row 0,0 1,0 2,0, and at the same time
        // colour 5 into the column 2,1 2,2 2,3.
        Paint(board, "0,0=4", "1,0=4", "2,1=4", "2,0=5", "2,2=5", "2,3=5", "4,6=4", "5,6=4", "5,7=4");
        GameObject a = Map[Board.jewels, 5, 5], b = Map[Board.jewels, 6, 5], corner = Map[Board.jewels, 5, 7];

        player.Tap(6, 6);                    // diagonal (it would line up 4,6 5,6 6,6): refused
        player.Tap(5, 7);
        Host.Run(1f);
        Assert.Same(corner, Map[Board.jewels, 5, 7]);
        player.Tap(5, 5);                    // neighbours, no match: they go back
        player.Tap(6, 5);
        Host.Run(1f);
        Assert.Same(a, Map[Board.jewels, 5, 5]);
        Assert.Same(b, Map[Board.jewels, 6, 5]);
        // A jewel's local position is its cell, so a refused swap must leave it back at 5,5.
        Assert.Equal(new Vector3(5f, 5f, 0f), a.transform.localPosition);
        Assert.Equal(0, board.score);

        GameObject above = Map[Board.jewels, 0, 1];
        player.Tap(2, 0);                    // a row and a column at once: the second triplet counts twice
        player.Tap(2, 1);
        Host.Run(0.3f);
        Assert.Contains("+50", TripletScores());
        Assert.Contains("+100", TripletScores());
        // At least 50 + 100; the falls after the match may add cascades.
        Assert.True(board.score >= 150);
        Assert.True(board.bestCombo >= 2);

        Host.Run(2f);                        // the jewels above fall, new ones fill the board
        // The jewel from 0,1 drops into the cell whose jewel the row took.
        Assert.Same(above, Map[Board.jewels, 0, 0]);
        // Level 1-1 is 8 by 8 and all jewels once the refill is done.
        for (int x = 0; x < 8; x++)
            for (int y = 0; y < 8; y++)
                Assert.Equal(Board.tagJewel, Map[Board.jewels, x, y].tag);
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void MatchesOnGoldTurnWoodToGoldAndSendGoldToItsTarget()
    {
        Board board = PlayLevel(2, 2);       // row 3: wood at x 1 and 4, gold at 2, 3, 5, 6
        GoldenCell wood = Map[Board.goldenCells, 1, 3].GetComponent<GoldenCell>();
        GoldenCell gold = Map[Board.goldenCells, 2, 3].GetComponent<GoldenCell>();
        Assert.Equal(GoldenCell.GState.WOOD, wood.state);
        Assert.Equal(GoldenCell.GState.GOLD, gold.state);

        // Row 3 from x 0 to 2 covers wood at 1 and gold at 2.
        Paint(board, "0,3=4", "1,3=4", "2,3=4");
        board.RemoveTriplets();
        Assert.Equal(GoldenCell.GState.GOLD, wood.state);
        Assert.Same(wood.gameObject, Map[Board.goldenCells, 1, 3]);
        Assert.Null(Map[Board.goldenCells, 2, 3]);
        // Counted before the gold flies off and is destroyed.
        int goldLeft = board.goldHolder.childCount;
        Host.Run(1.2f);
        Assert.True(GameObject.FindWithTag("target").GetComponent<ParticleSystem>().isPlaying);   // the gold arrived
        Host.Run(2f);
        // == is true here for a destroyed Object, not only for a null reference.
        Assert.True(gold == null);

        // The same match again: the cell that turned to gold now leaves as well.
        Paint(board, "0,3=4", "1,3=4", "2,3=4");
        board.RemoveTriplets();
        Assert.Null(Map[Board.goldenCells, 1, 3]);
        Assert.Equal(goldLeft - 1, board.goldHolder.childCount);
    }

    [Fact]
    public void RocksBesideAMatchBreakAndIceThawsInsteadOfGoing()
    {
        Board board = PlayLevel(4, 1);       // rock (1,1), double rock (6,1), ice (2,2)
        Rock rock = Map[Board.jewels, 1, 1].GetComponent<Rock>();
        Rock doubleRock = Map[Board.jewels, 6, 1].GetComponent<Rock>();
        Jewel ice = JewelAt(2, 2);
        Assert.Equal(Rock.RState.ROCK2, doubleRock.state);
        Assert.Equal(Jewel.JState.FROZEN1, ice.state);

        // Row 0 from x 1 to 3 lies under the rock at 1,1, and row 0 from x 4 to 6 lies under the
        // double rock at 6,1. The row 2 match from x 2 to 4 covers the ice at 2,2.
        Paint(board, "1,0=4", "2,0=4", "3,0=4", "4,0=5", "5,0=5", "6,0=5", "2,2=5", "3,2=5", "4,2=5");
        board.RemoveTriplets();
        // Destroy takes effect only at the end of a frame, so one frame must run before the
        // asserts.
        Host.Frame(0.02f);

        Assert.True(rock == null);
        Assert.Equal(Rock.RState.ROCK1, doubleRock.state);
        Assert.Same(ice.gameObject, Map[Board.jewels, 2, 2]);
        Assert.Equal(Jewel.JState.NORMAL, ice.state);
        Assert.Null(Map[Board.jewels, 3, 2]);
    }

    [Fact]
    public void NoMovesLeftBringsFreshJewels()
    {
        Board board = PlayLevel(1, 1);
        // The pattern alone leaves no move at all.
        Paint(board);
        GameObject old = Map[Board.jewels, 4, 4];

        board.CheckForCascades();            // what the board does when the jewels have come to rest
        Host.Frame(0.02f);

        Assert.True(old == null);
        Assert.NotNull(Map[Board.jewels, 4, 4]);
        board.ShowRandomHint();              // only a board with a move has a hint to show
        // A hint marks the two jewels of one swap.
        Assert.Equal(2, board.jewelsHolder.Cast<Transform>().Count(t => t.GetComponent<Jewel>().showHint));
    }
}
