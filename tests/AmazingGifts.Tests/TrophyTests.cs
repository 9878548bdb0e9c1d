/*
 * Plays a level through the trophy flow. Reaching a trophy value shows a panel and pauses the
 * board, OK opens the trophy room where the new trophy moves into place, and Back returns to the
 * same level. TrophyChecker is called directly with a requirement kind and a value to test the
 * thresholds and check that each trophy is won once. The earned flags end up in the player data
 * and the saved profile. Cheat keys are tried with the cheat flag both off and on.
 */
using UnityEngine;
using Xunit;

public class TrophyTests : LevelTest
{
    [Fact]
    public void TrophyPanelThenTrophyRoomWithTheNewOneMovingInThenTheLevelGoesOn()
    {
        StartLevel();
        LevelController level = Level();
        MainGameController game = MainGameController.Instance;
        Board board = Object.FindObjectOfType<Board>();
        // Key Y only acts with cheat on; here it awards the Trophy2 panel.
        MainGameController.cheat = true;

        Do("key Y", "wait 0.5");
        Assert.True(level.trophyPanel.activeSelf);
        Assert.Equal(Texts.Trophy2Name, level.trophyPanel.GetComponent<TrophyPanel>().nameLabel.text);
        Assert.False(board.isActive);
        Assert.Equal(4, LevelController.lives);

        Do("click Ok");
        Assert.Same(game.TrophyScene, game.currentScene);
        TrophyController room = game.TrophyScene.GetComponent<TrophyController>();
        Assert.True(room.Points250k.isEnabled);
        // When the room opens, the new trophy is enabled but cannot be clicked; after 2 seconds
        // its collider is on and its first child sits at its local origin.
        Assert.False(room.Points250k.collider.enabled);
        Assert.False(room.Points500k.isEnabled);
        Do("wait 2");
        Assert.True(room.Points250k.collider.enabled);
        Assert.Equal(Vector3.zero, room.Points250k.transform.GetChild(0).localPosition);

        Do("click Back");
        Assert.Same(game.PlayGameScene, game.currentScene);
        Assert.False(game.TrophyScene.activeSelf);
        // The same Board object is active again after the room, and the saved profile records
        // Points250k as 1.
        Assert.True(board != null && board.isActive);
        Assert.Contains("Points250k=\"1\"", Profile());
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void EachTrophyComesOnceAtItsValue()
    {
        StartLevel();
        LevelController level = Level();
        PlayerData player = MainGameController.Instance.player;

        // Kind 1 compares score: 249999 returns false and 250000 returns true, and the 500k and 1M
        // trophies come at their exact values.
        Assert.False(level.TrophyChecker(new TrophyCheck(1, 249999)));
        Assert.True(level.TrophyChecker(new TrophyCheck(1, 250000)));
        level.TrophyChecker(new TrophyCheck(1, 499999));
        level.TrophyChecker(new TrophyCheck(1, 500000));
        level.TrophyChecker(new TrophyCheck(1, 1000000));
        Assert.True(player.Points250k && player.Points500k && player.Points1kk);
        Assert.Equal(6, LevelController.lives);

        // Kind 4 is combo per move: 9 wins nothing, 10 wins only the 10 trophy, and 15 wins the 15
        // one.
        level.TrophyChecker(new TrophyCheck(4, 9));
        Assert.False(player.Combo10PerMove);
        level.TrophyChecker(new TrophyCheck(4, 10));
        Assert.True(player.Combo10PerMove && !player.Combo15PerMove);
        level.TrophyChecker(new TrophyCheck(4, 15));
        Assert.True(player.Combo15PerMove);

        // A value of 4 wins neither colour trophy, so the three-times trophy is not won by any
        // value of at least 3.
        level.TrophyChecker(new TrophyCheck(3, 4));
        Assert.False(player.ThreeTimesOneColor || player.FiveTimesOneColor);
        level.TrophyChecker(new TrophyCheck(3, 3));
        level.TrophyChecker(new TrophyCheck(3, 5));
        Assert.True(player.ThreeTimesOneColor && player.FiveTimesOneColor);

        // A TOTHEM check with the value 2 does not reach the five-times trophy.
        level.TrophyChecker(new TrophyCheck(TrophyCheck.Requesment.TOTHEM, 2));
        Assert.False(player.FiveTimesTothem);

        // Fast finish and the finished game count only when the level (or the whole game) is over.
        level.TrophyChecker(new TrophyCheck(5, 10));
        level.TrophyChecker(new TrophyCheck(0, 0));
        Assert.False(player.AllGadgetsActive || player.FinishedGame);

        Assert.Equal(Texts.Trophy2Name, level.trophyPanel.GetComponent<TrophyPanel>().nameLabel.text);
        // Seven trophies were won above (three score, two combo, two colour), and their panels
        // come one at a time: six OKs step from Trophy2 to Trophy7, and the seventh OK opens the
        // room with all seven stacked.
        for (int shown = 0; shown < 6; shown++)
            Do("click Ok", "wait 0.3");
        Assert.Equal(Texts.Trophy7Name, level.trophyPanel.GetComponent<TrophyPanel>().nameLabel.text);
        Do("click Ok", "wait 0.5");
        Assert.Same(MainGameController.Instance.TrophyScene, MainGameController.Instance.currentScene);
        Assert.Equal(7, level.TrophyRoomStack.Count);
    }

    [Fact]
    public void FinishingATimedLevelFastWinsItsTrophyAndTheLevelStillEnds()
    {
        StartLevel();
        LevelController level = Level();
        // After AddBonus(4), clicking Rocket and tapping at 3 3 brings the board to GAMEOVER
        // within 2 seconds, and the panel names Trophy10.
        level.AddBonus(4);

        Do("click Rocket", "tap 3 3 0.3 0", "wait 2");
        Assert.Equal(Board.BState.GAMEOVER, Board.theBoardState);
        Assert.Equal(Texts.Trophy10Name, level.trophyPanel.GetComponent<TrophyPanel>().nameLabel.text);

        // After the panel and the room, 12 seconds let the level finish: AllGadgetsActive is set,
        // the end-of-level panel shows and currentLevel is 2.
        Do("click Ok", "click Back", "wait 12");
        Assert.True(MainGameController.Instance.player.AllGadgetsActive);
        Assert.True(level.endOfLevelPanel.gameObject.activeSelf);
        Assert.Equal(2, MainGameController.Instance.currentLevel);
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void CheatKeysWorkOnlyWhenCheatIsOn()
    {
        StartLevel();
        LevelController level = Level();

        // With cheat off, Keypad3, Q and Y change nothing: Brush stays 0 and no panel opens.
        Do("key Keypad3", "key Q", "key Y", "wait 0.5");
        Assert.Equal(0, level.bData.Brush);
        Assert.False(level.trophyPanel.activeSelf);

        MainGameController.cheat = true;
        // With cheat on, Keypad3 raises Brush to 1, Q ends the level, and W on the map enables
        // Chapter9.
        Do("key Keypad3", "wait 0.5");
        Assert.Equal(1, level.bData.Brush);
        Do("key Q", "wait 12");
        Assert.True(level.endOfLevelPanel.gameObject.activeSelf);

        Do("click Map", "wait 1", "key W", "wait 0.5");
        Assert.True(GameObject.Find("Chapter9").GetComponent<UIImageButton>().isEnabled);
        Assert.Equal(0, Host.ErrorCount);
    }
}
