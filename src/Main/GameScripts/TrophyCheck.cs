// What a trophy check asks LevelController.TrophyChecker / PuzzleController.TrophyChecker: which trophy
// (the case of their switch) and the value to test (score, counter, seconds, puzzle level).
public class TrophyCheck
{
	// LevelController.TrophyChecker's case that a caller names.
	public enum Requesment
	{
		TOTHEM = 2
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
