/// <summary>
/// Holds one score record: chapter, level, score value and player name, all set together by the
/// constructor.
/// </summary>
public struct ScoreParams
{
    public int chapter;
    public int level;
    public int score;
    public string player;

    public ScoreParams(int chapter, int level, int score, string player)
    {
        this.chapter = chapter;
        this.level = level;
        this.score = score;
        this.player = player;
    }
}
