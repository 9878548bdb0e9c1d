// What a trophy check asks LevelController.TrophyChecker / PuzzleController.TrophyChecker: which trophy
// (the case of their switch) and the value to test (score, counter, seconds, puzzle level).
public class TrophyCheck
{
	// LevelController.TrophyChecker's cases.
	public enum Requesment
	{
		FINISHED_GAME = 0,
		SCORE = 1,
		TOTHEM = 2,
		ONE_COLOR = 3,
		COMBO = 4,
		FAST_FINISH = 5,
		LEFT_10S = 6
	}

	public int trophy;
	public int value;

	public TrophyCheck(int trophy, int value)
	{
		this.trophy = trophy;
		this.value = value;
	}

	public TrophyCheck(Requesment trophy, int value) : this((int)trophy, value)
	{
	}

	public TrophyCheck(TrophyCheckerId trophy, int value) : this((int)trophy, value)
	{
	}
}

// PuzzleController.TrophyChecker's cases.
public enum TrophyCheckerId
{
	PuzzleLevel = 0
}
