/*
 * Holds fixed strings that serve, by their field names, as XML node and entry names for profiles,
 * scores, level times, trophies, settings, bonuses and tutorials, grouped into nested classes by
 * the data they label. Every field is public and static, so other code reads them through the
 * class name, for example XmlConstants.Player.Name, without needing an instance, even though the
 * outer class derives from MonoBehaviour.
 */
using UnityEngine;

public class XmlConstants : MonoBehaviour
{
    /// <summary>
    /// These three root names share no value with each other. RootTimeXmlNode reads "LevelTime"
    /// while the nested LevelTime class uses "TimeNode", so the two are separate strings.
    /// </summary>
    public static string RootProfilesNode = "Profiles";
    public static string RootScoresNode = "Scores";
    public static string RootTimeXmlNode = "LevelTime";
    
    /// <summary>
    /// Flags are held as the digit strings "1" and "0" rather than "true" and "false", so any
    /// comparison against TRUE or FALSE matches only those exact digit texts.
    /// </summary>
    public static string TRUE = "1";
    public static string FALSE = "0";
    
    /// <summary>
    /// The trophy names below are kept exactly as spelled, for example "FiveTimesTothem", because
    /// the string value itself is the text that gets used.
    /// </summary>
    public class Trophy
    {
        public static string TrophyXmlNodeName = "Trophy";
        
        //One Nodes
        public static string ThreeTimesOneColor    = "ThreeTimesOneColor";
        public static string FiveTimesOneColor     = "FiveTimesOneColor";
        public static string FiveTimesTothem       = "FiveTimesTothem";
        
        public static string Points250k            = "Points250k";
        public static string Points500k            = "Points500k";
        public static string Points1kk            = "Points1kk";
        
        public static string Combo10PerMove        = "Combo10PerMove";
        public static string Combo15PerMove        = "Combo15PerMove";
        
        public static string Left10s               = "Left10s";
        
        public static string AllGadgetsActive      = "AllGadgetsActive";
        
        public static string FinishedGame          = "FinishedGame";
    }
    
    /// <summary>
    /// The settings names sit under the node named by SettingsXmlNodeName.
    /// </summary>
    public class Settings
    {
        public static string SettingsXmlNodeName = "Settings";
        
        public static string MusicVolume         = "MusicVolume";
        public static string SoundVolume         = "SoundVolume";
        public static string NaturalSoundVolume  = "NaturalSoundVolume";
        public static string NiceCursor          = "NiceCursor";
        public static string ShowHint            = "ShowHint";
    }
    
    /// <summary>
    /// Player.PlayerXmlNodeName and Scores.Player both hold "Player". Matching by value alone
    /// cannot tell which of the two was meant.
    /// </summary>
    public class Player
    {
        public static string PlayerXmlNodeName     = "Player";
        
        public static string Active                = "Active";
        
        public static string Name                  = "Name";
        public static string RelaxScore            = "RelaxScore";
        public static string RelaxCurrentLevel     = "RelaxCurrentLevel";
        public static string RelaxCurrentChapter   = "RelaxCurrentChapter";
        public static string RelaxCurrentLevelName = "RelaxCurrentLevelName";
        public static string RelaxMaxLevel         = "RelaxMaxLevel";
        public static string RelaxMaxChapter       = "RelaxMaxChapter";
        
        public static string PuzzlesLevel          = "PuzzlesLevel";
        
        public static string AdventureScore            = "AdventureScore";
        public static string AdventureCurrentLevel     = "AdventureCurrentLevel"; 
        public static string AdventureCurrentChapter   = "AdventureCurrentChapter";
        public static string AdventureCurrentLevelName = "AdventureCurrentLevelName";
        public static string AdventureMaxLevel         = "AdventureMaxLevel";
        public static string AdventureMaxChapter       = "AdventureMaxChapter";
        
        public static string IsDeleted             = "IsDeleted";
    }
    
    public class Bonuses
    {
        /// <summary>
        /// The two tags are two-character strings that differ only in their first letter.
        /// </summary>
        public static string AdventureTag             = "a_";
        public static string RelaxationTag            = "r_";
        
        public static string BonusesXmlNodeName       = "Bonuses";
        
        public static string Axe                      = "Axe";
        public static string Time                     = "Time";
        public static string Brush                    = "Brush";
        public static string TNT                      = "TNT";
        public static string Rocket                   = "Rocket";
        public static string Bomb                     = "Bomb";
        public static string Shuffle                  = "Shuffle";
        public static string Metheor                  = "Metheor"; 
    }
    
    
    
    /// <summary>
    /// ScoreXmlNodeName and Score both hold "Score", as does RelaxLevelScores.Score. Chapter and
    /// Level also repeat in RelaxLevelScores and LevelTime, so equal values here do not identify
    /// the class they came from.
    /// </summary>
    public class Scores
    {
        public static string ScoreXmlNodeName = "Score";
        
        public static string Chapter = "Chapter";
        public static string Level = "Level";
        public static string Score = "Score";
        
        public static string Player = "Player";
    }
    
    /// <summary>
    /// The container name "RelaxLevelScores" and the entry name "RelaxLevelScore" differ only by
    /// the final "s".
    /// </summary>
    public class RelaxLevelScores
    {
        public static string RelaxLevelScoresXmlNodeName = "RelaxLevelScores";
        
        public static string RelaxScoreNodeName = "RelaxLevelScore";
    
        public static string Chapter = "Chapter";
        public static string Level = "Level";
        public static string Score = "Score";
        
    }
    
    public class LevelTime
    {
        public static string TimeNodeName = "TimeNode";
        
        public static string Level = "Level";
        public static string Time = "Time";
    }
    
    /// <summary>
    /// Tutorials has only its node name and no entry-name fields.
    /// </summary>
    public class Tutorials
    {
        public static string TutorialsNodeName = "TutorialsNode";
    }
}
