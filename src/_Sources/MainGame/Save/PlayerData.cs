/// <summary>
/// Plain save record for one player. It holds a name and an active flag, separate level, chapter,
/// level-name and score fields for arcade (a_) and relax (r_) modes, and one flag per trophy, each
/// trophy flag starting false.
/// </summary>
public class PlayerData
{
    public string name;
    public bool isActive = false;
    //Arcade mode
    public int a_maxLevel = 0;
    public int a_maxChapter = 0;
    public int a_currentLevel;
    public int a_currentChapter;
    public string a_currentLevelName;
    public int a_Score = 0;
    //Relax mode
    public int r_maxLevel = 0;
    public int r_maxChapter = 0;
    public int r_currentLevel;
    public int r_currentChapter;
    public string r_currentLevelName;
    public int r_Score = 0;
    //Trophies
    public bool ThreeTimesOneColor = false;
    public bool FiveTimesOneColor = false;
    public bool FiveTimesTothem = false;
    public bool Points250k = false;
    public bool Points500k = false;
    public bool Points1kk = false;
    public bool Combo10PerMove = false;
    public bool Combo15PerMove = false;
    public bool Left10s = false;
    public bool AllGadgetsActive = false;
    public bool FinishedGame = false;
}
