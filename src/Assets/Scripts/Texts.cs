/*
 * Loads the game's player-facing strings from a sectioned text file into static fields, so other
 * scripts can read values such as Texts.Level without a reference to this component. Start builds
 * one CustomLocalization over AG_Data/texts.txt and stores it in the static localization field. It
 * retitles the window from BuildInfo entries, then fills the statics section by section with
 * GetValue(section, key). The statics stay null until that Start has run, and the Inspector Only
 * fields are not copied into them here.
 */
using System;
using System.IO;
using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Derives from MonoBehaviour, so the loading in Start runs when the component is active in a
/// scene; the loaded text lives in static fields shared by every script.
/// </summary>
public class Texts : MonoBehaviour {
	/// <summary>
	/// Win32 call from user32 that replaces the title text of the window with handle hwnd; Start
	/// does not read its bool result.
	/// </summary>
	[DllImport("user32.dll")]
	public static extern bool SetWindowText(IntPtr hwnd, System.String lpString);
	
	/// <summary>
	/// Win32 lookup of a top-level window; Start passes null as className so only the exact window
	/// title is matched, and IntPtr.Zero comes back when nothing matches.
	/// </summary>
	[DllImport("user32.dll")]
	public static extern IntPtr FindWindow(System.String className, System.String windowName); 

	/// 
	/// Inspector Only
	///
	
	[Multiline]
	public string m_CommentOnExit;
	/// <summary>
	/// Multiline makes the Unity inspector show a multi-line text box for the string below; it does
	/// not change the value stored.
	/// </summary>
	[Multiline]
	public string m_CommentOnHelp;
	[Multiline]
	public string m_CommentOnScore;
	[Multiline]
	public string m_CommentOnTrophy;
	[Multiline]
	public string m_CommentOnSettings;
	[Multiline]
	public string m_CommentOnPlayRelax;
	[Multiline]
	public string m_CommentOnPlayAdventures;
	[Multiline]
	public string m_CommentOnChoosePlayer;
	[Multiline]
	public string m_CommentOnPlayPuzzles;
	
	/// <summary>
	/// Single-line inspector strings; each has a static of the same name without the m_ prefix,
	/// which Start fills from the text file instead.
	/// </summary>
	public string m_Adventure;
	public string m_Relaxetion;
	public string m_ThereIsNoActivePlayer;
	public string m_HelloPlayer;
	public string m_EnterName;
	public string m_ThisNameIsAlreadyTaken;
	public string m_IncorectName;
	
	/// <summary>
	/// Per chapter the inspector keeps a name, a chapter story and an array of per-level stories,
	/// the same three-part layout as the static chapter fields.
	/// </summary>
	public string m_Chapter1Name;
	[Multiline]
	public string m_Chapter1Story;
	/// <summary>
	/// On a string array, Multiline gives each element its own multi-line box in the inspector.
	/// </summary>
	[Multiline]
	public string[] m_Chapter1LevelStories;
	
	public string m_Chapter2Name;
	[Multiline]
	public string m_Chapter2Story;
	[Multiline]
	public string[] m_Chapter2LevelStories;
	
	public string m_Chapter3Name;
	[Multiline]
	public string m_Chapter3Story;
	[Multiline]
	public string[] m_Chapter3LevelStories;
	
	public string m_Chapter4Name;
	[Multiline]
	public string m_Chapter4Story;
	[Multiline]
	public string[] m_Chapter4LevelStories;
	
	public string m_Chapter5Name;
	[Multiline]
	public string m_Chapter5Story;
	[Multiline]
	public string[] m_Chapter5LevelStories;
	
	public string m_Chapter6Name;
	[Multiline]
	public string m_Chapter6Story;
	[Multiline]
	public string[] m_Chapter6LevelStories;
	
	public string m_Chapter7Name;
	[Multiline]
	public string m_Chapter7Story;
	[Multiline]
	public string[] m_Chapter7LevelStories;
	
	public string m_Chapter8Name;
	[Multiline]
	public string m_Chapter8Story;
	[Multiline]
	public string[] m_Chapter8LevelStories;
	
	public string m_Chapter9Name;
	[Multiline]
	public string m_Chapter9Story;
	[Multiline]
	public string[] m_Chapter9LevelStories;
	
	/// <summary>
	/// Default trophy texts, then one name and story pair for each of the eleven trophies.
	/// </summary>
	public string m_DefaultTrophyNameText;
	public string m_DefaultTrophyStoryText;
	
	public string m_Trophy1Name;
	[Multiline]
	public string m_Trophy1Story;
	
	public string m_Trophy2Name;
	[Multiline]
	public string m_Trophy2Story;
	
	public string m_Trophy3Name;
	[Multiline]
	public string m_Trophy3Story;
	
	public string m_Trophy4Name;
	[Multiline]
	public string m_Trophy4Story;
	
	public string m_Trophy5Name;
	[Multiline]
	public string m_Trophy5Story;
	
	public string m_Trophy6Name;
	[Multiline]
	public string m_Trophy6Story;
	
	public string m_Trophy7Name;
	[Multiline]
	public string m_Trophy7Story;
	
	public string m_Trophy8Name;
	[Multiline]
	public string m_Trophy8Story;
	
	public string m_Trophy9Name;
	[Multiline]
	public string m_Trophy9Story;
	
	public string m_Trophy10Name;
	[Multiline]
	public string m_Trophy10Story;
	
	public string m_Trophy11Name;
	[Multiline]
	public string m_Trophy11Story;
	
	/// <summary>
	/// Short in-game labels and result messages edited in the inspector.
	/// </summary>
	public string m_Level;
	public string m_Chapter;
	public string m_LevelComplete;
	public string m_YouHaveFoundYourLostTreasures;
	public string m_YouLose;
	public string m_YouLostOneLife;
	public string m_BestScore;
	public string m_BonusLevel;
	public string m_ScoreGood;
	public string m_ScoreVeryGood;
	public string m_ScoreAwesome;
	
	/// 
	/// /Inspector Only
	///

	/// 
	/// <summary>
	/// Static variables
	/// </summary>
	/// 
	public static string CommentOnGifts;
	/// <summary>
	/// Every static from here on is assigned in Start and is null until then. CommentOnGifts above,
	/// and Loading, ForCompletingChapter, PressAnyKeyToContinue and NumericalDivider below, exist
	/// only as statics with no inspector field.
	/// </summary>
	public static string CommentOnPlayPuzzles;
	public static string CommentOnExit;
	public static string CommentOnHelp;
	public static string CommentOnScore;
	public static string CommentOnTrophy;
	public static string CommentOnSettings;
	public static string CommentOnPlayRelax;
	public static string CommentOnPlayAdventures;
	public static string CommentOnChoosePlayer;

	/// <summary>
	/// Adventure, Relaxetion and HelloPlayer come from the PartitialText section. The other four
	/// come from Dialogs, and EnterName is read from the key EnterYourName rather than a key of its
	/// own name.
	/// </summary>
	public static string Adventure;
	public static string Relaxetion;
	public static string ThereIsNoActivePlayer;
	public static string HelloPlayer;
	public static string EnterName;
	public static string ThisNameIsAlreadyTaken;
	public static string IncorectName;
	
	/// <summary>
	/// Chapter N takes its name from Chapters/ChapterNName and its story from LevelsText/LevelN0.
	/// Level story i (from 0) comes from the LevelsText key made of Level, N and i+1.
	/// </summary>
	public static string Chapter1Name;
	public static string Chapter1Story;
	/// <summary>
	/// Start fixes each array length: 5, 6, 7, 8, 9, 9, 9, 11 and 11 for chapters 1 to 9. Index i
	/// therefore holds the text for level i+1.
	/// </summary>
	public static string[] Chapter1LevelStories;
	
	public static string Chapter2Name;
	public static string Chapter2Story;
	public static string[] Chapter2LevelStories;
	
	public static string Chapter3Name;
	public static string Chapter3Story;
	public static string[] Chapter3LevelStories;
	
	public static string Chapter4Name;
	public static string Chapter4Story;
	public static string[] Chapter4LevelStories;
	
	public static string Chapter5Name;
	public static string Chapter5Story;
	public static string[] Chapter5LevelStories;
	
	public static string Chapter6Name;
	public static string Chapter6Story;
	public static string[] Chapter6LevelStories;
	
	public static string Chapter7Name;
	public static string Chapter7Story;
	public static string[] Chapter7LevelStories;

	public static string Chapter8Name;
	public static string Chapter8Story;
	public static string[] Chapter8LevelStories;

	public static string Chapter9Name;
	public static string Chapter9Story;
	public static string[] Chapter9LevelStories;

	/// <summary>
	/// Trophies section: the two defaults first, then TrophyNName and TrophyNStory for N from 1 to
	/// 11, keys equal to the field names.
	/// </summary>
	public static string DefaultTrophyNameText;
	public static string DefaultTrophyStoryText;

	public static string Trophy1Name;
	public static string Trophy1Story;

	public static string Trophy2Name;
	public static string Trophy2Story;

	public static string Trophy3Name;
	public static string Trophy3Story;

	public static string Trophy4Name;
	public static string Trophy4Story;

	public static string Trophy5Name;
	public static string Trophy5Story;

	public static string Trophy6Name;
	public static string Trophy6Story;

	public static string Trophy7Name;
	public static string Trophy7Story;

	public static string Trophy8Name;
	public static string Trophy8Story;

	public static string Trophy9Name;
	public static string Trophy9Story;

	public static string Trophy10Name;
	public static string Trophy10Story;

	public static string Trophy11Name;
	public static string Trophy11Story;

	/// <summary>
	/// Short labels and result messages, all read from the PartitialText section under keys equal
	/// to the field names.
	/// </summary>
	public static string Loading;
	public static string Level;
	public static string Chapter;
	public static string LevelComplete;
	public static string YouHaveFoundYourLostTreasures;
	public static string YouLose;
	public static string YouLostOneLife;
	public static string BestScore;
	public static string BonusLevel;
	public static string ScoreGood;
	public static string ScoreVeryGood;
	public static string ScoreAwesome;

	/// <summary>
	/// ForCompletingChapter also comes from PartitialText; PressAnyKeyToContinue comes from the
	/// Buttons section.
	/// </summary>
	public static string ForCompletingChapter;
	public static string PressAnyKeyToContinue;
	
	/// <summary>
	/// Read from the Dividers section under the key Numerical.
	/// </summary>
	public static string NumericalDivider;
		
	/// <summary>
	/// The parser built in Start, kept static so any script can call GetValue on the same file
	/// after start-up. It is replaced each time a Texts component starts.
	/// </summary>
	public static CustomLocalization localization;
	
	/// <summary>
	/// localization must be assigned before any GetValue call. Every later assignment overwrites
	/// the static, so a second Texts component re-reads the file and replaces all values.
	/// </summary>
	void Start() {
		
		// The file is located relative to the process working directory, so launching from another
		// directory changes which file is read.
		localization = new CustomLocalization(Directory.GetCurrentDirectory() + "/AG_Data/texts.txt");
				
		// Title and version from BuildInfo are joined as title, a spaced dash, then version: title
		// T and version V give the window text T - V.
		String version = localization.GetValue("BuildInfo", "Version");
		String windowName = "Amazing Gift";
		String title = localization.GetValue("BuildInfo", "Title");
		// user32.dll exists only on Windows; elsewhere the first call throws DllNotFoundException,
		// and catching it lets the text loading below still run.
		try {
			// Matches the window by the exact current title in windowName; once a previous Start
			// has retitled the window, this lookup no longer finds it.
			IntPtr hwnd = FindWindow(null, windowName);
			SetWindowText(hwnd, title + " - " + version);
		} catch (DllNotFoundException) {
			// no window library (not Windows): the title stays as it is
		}
		
		// Chapter 1: the story uses key Level10, where level digit 0 means the chapter story, and
		// levels Level11 to Level15 fill five slots.
		Chapter1Name = localization.GetValue("Chapters", "Chapter1Name");
		Chapter1Story = localization.GetValue("LevelsText", "Level10");
		Chapter1LevelStories = new string[5];
		Chapter1LevelStories[0] = localization.GetValue("LevelsText", "Level11");
		Chapter1LevelStories[1] = localization.GetValue("LevelsText", "Level12");
		Chapter1LevelStories[2] = localization.GetValue("LevelsText", "Level13");
		Chapter1LevelStories[3] = localization.GetValue("LevelsText", "Level14");
		Chapter1LevelStories[4] = localization.GetValue("LevelsText", "Level15");

		Chapter2Name = localization.GetValue("Chapters", "Chapter2Name");
		Chapter2Story = localization.GetValue("LevelsText", "Level20");
		// Chapter 2 adds one level over chapter 1: six slots from Level21 to Level26.
		Chapter2LevelStories = new string[6];
		Chapter2LevelStories[0] = localization.GetValue("LevelsText", "Level21");
		Chapter2LevelStories[1] = localization.GetValue("LevelsText", "Level22");
		Chapter2LevelStories[2] = localization.GetValue("LevelsText", "Level23");
		Chapter2LevelStories[3] = localization.GetValue("LevelsText", "Level24");
		Chapter2LevelStories[4] = localization.GetValue("LevelsText", "Level25");
		Chapter2LevelStories[5] = localization.GetValue("LevelsText", "Level26");

		Chapter3Name = localization.GetValue("Chapters", "Chapter3Name");
		Chapter3Story = localization.GetValue("LevelsText", "Level30");
		// Seven slots, Level31 to Level37.
		Chapter3LevelStories = new string[7];
		Chapter3LevelStories[0] = localization.GetValue("LevelsText", "Level31");
		Chapter3LevelStories[1] = localization.GetValue("LevelsText", "Level32");
		Chapter3LevelStories[2] = localization.GetValue("LevelsText", "Level33");
		Chapter3LevelStories[3] = localization.GetValue("LevelsText", "Level34");
		Chapter3LevelStories[4] = localization.GetValue("LevelsText", "Level35");
		Chapter3LevelStories[5] = localization.GetValue("LevelsText", "Level36");
		Chapter3LevelStories[6] = localization.GetValue("LevelsText", "Level37");

		Chapter4Name = localization.GetValue("Chapters", "Chapter4Name");
		Chapter4Story = localization.GetValue("LevelsText", "Level40");
		// Eight slots, Level41 to Level48.
		Chapter4LevelStories = new string[8];
		Chapter4LevelStories[0] = localization.GetValue("LevelsText", "Level41");
		Chapter4LevelStories[1] = localization.GetValue("LevelsText", "Level42");
		Chapter4LevelStories[2] = localization.GetValue("LevelsText", "Level43");
		Chapter4LevelStories[3] = localization.GetValue("LevelsText", "Level44");
		Chapter4LevelStories[4] = localization.GetValue("LevelsText", "Level45");
		Chapter4LevelStories[5] = localization.GetValue("LevelsText", "Level46");
		Chapter4LevelStories[6] = localization.GetValue("LevelsText", "Level47");
		Chapter4LevelStories[7] = localization.GetValue("LevelsText", "Level48");

		Chapter5Name = localization.GetValue("Chapters", "Chapter5Name");
		Chapter5Story = localization.GetValue("LevelsText", "Level50");
		// Chapters 5, 6 and 7 each have nine slots, keys ending in levels 1 to 9.
		Chapter5LevelStories = new string[9];
		Chapter5LevelStories[0] = localization.GetValue("LevelsText", "Level51");
		Chapter5LevelStories[1] = localization.GetValue("LevelsText", "Level52");
		Chapter5LevelStories[2] = localization.GetValue("LevelsText", "Level53");
		Chapter5LevelStories[3] = localization.GetValue("LevelsText", "Level54");
		Chapter5LevelStories[4] = localization.GetValue("LevelsText", "Level55");
		Chapter5LevelStories[5] = localization.GetValue("LevelsText", "Level56");
		Chapter5LevelStories[6] = localization.GetValue("LevelsText", "Level57");
		Chapter5LevelStories[7] = localization.GetValue("LevelsText", "Level58");
		Chapter5LevelStories[8] = localization.GetValue("LevelsText", "Level59");

		Chapter6Name = localization.GetValue("Chapters", "Chapter6Name");
		Chapter6Story = localization.GetValue("LevelsText", "Level60");
		Chapter6LevelStories = new string[9];
		Chapter6LevelStories[0] = localization.GetValue("LevelsText", "Level61");
		Chapter6LevelStories[1] = localization.GetValue("LevelsText", "Level62");
		Chapter6LevelStories[2] = localization.GetValue("LevelsText", "Level63");
		Chapter6LevelStories[3] = localization.GetValue("LevelsText", "Level64");
		Chapter6LevelStories[4] = localization.GetValue("LevelsText", "Level65");
		Chapter6LevelStories[5] = localization.GetValue("LevelsText", "Level66");
		Chapter6LevelStories[6] = localization.GetValue("LevelsText", "Level67");
		Chapter6LevelStories[7] = localization.GetValue("LevelsText", "Level68");
		Chapter6LevelStories[8] = localization.GetValue("LevelsText", "Level69");

		Chapter7Name = localization.GetValue("Chapters", "Chapter7Name");
		Chapter7Story = localization.GetValue("LevelsText", "Level70");
		Chapter7LevelStories = new string[9];
		Chapter7LevelStories[0] = localization.GetValue("LevelsText", "Level71");
		Chapter7LevelStories[1] = localization.GetValue("LevelsText", "Level72");
		Chapter7LevelStories[2] = localization.GetValue("LevelsText", "Level73");
		Chapter7LevelStories[3] = localization.GetValue("LevelsText", "Level74");
		Chapter7LevelStories[4] = localization.GetValue("LevelsText", "Level75");
		Chapter7LevelStories[5] = localization.GetValue("LevelsText", "Level76");
		Chapter7LevelStories[6] = localization.GetValue("LevelsText", "Level77");
		Chapter7LevelStories[7] = localization.GetValue("LevelsText", "Level78");
		Chapter7LevelStories[8] = localization.GetValue("LevelsText", "Level79");		

		Chapter8Name = localization.GetValue("Chapters", "Chapter8Name");
		Chapter8Story = localization.GetValue("LevelsText", "Level80");
		// Chapters 8 and 9 have eleven slots, and two-digit level numbers are appended directly.
		// For chapter 8, level 10 is key Level810 at index 9 and level 11 is Level811 at index 10.
		Chapter8LevelStories = new string[11];
		Chapter8LevelStories[0] = localization.GetValue("LevelsText", "Level81");
		Chapter8LevelStories[1] = localization.GetValue("LevelsText", "Level82");
		Chapter8LevelStories[2] = localization.GetValue("LevelsText", "Level83");
		Chapter8LevelStories[3] = localization.GetValue("LevelsText", "Level84");
		Chapter8LevelStories[4] = localization.GetValue("LevelsText", "Level85");
		Chapter8LevelStories[5] = localization.GetValue("LevelsText", "Level86");
		Chapter8LevelStories[6] = localization.GetValue("LevelsText", "Level87");
		Chapter8LevelStories[7] = localization.GetValue("LevelsText", "Level88");
		Chapter8LevelStories[8] = localization.GetValue("LevelsText", "Level89");
		Chapter8LevelStories[9] = localization.GetValue("LevelsText", "Level810");
		Chapter8LevelStories[10] = localization.GetValue("LevelsText", "Level811");
		
		Chapter9Name = localization.GetValue("Chapters", "Chapter9Name");
		Chapter9Story = localization.GetValue("LevelsText", "Level90");
		// Same eleven-slot layout as chapter 8, with keys Level91 to Level911.
		Chapter9LevelStories = new string[11];
		Chapter9LevelStories[0] = localization.GetValue("LevelsText", "Level91");
		Chapter9LevelStories[1] = localization.GetValue("LevelsText", "Level92");
		Chapter9LevelStories[2] = localization.GetValue("LevelsText", "Level93");
		Chapter9LevelStories[3] = localization.GetValue("LevelsText", "Level94");
		Chapter9LevelStories[4] = localization.GetValue("LevelsText", "Level95");
		Chapter9LevelStories[5] = localization.GetValue("LevelsText", "Level96");
		Chapter9LevelStories[6] = localization.GetValue("LevelsText", "Level97");
		Chapter9LevelStories[7] = localization.GetValue("LevelsText", "Level98");
		Chapter9LevelStories[8] = localization.GetValue("LevelsText", "Level99");
		Chapter9LevelStories[9] = localization.GetValue("LevelsText", "Level910");
		Chapter9LevelStories[10] = localization.GetValue("LevelsText", "Level911");

		// Dialogs section: the player and name-entry prompts, matching the inspector fields
		// m_IncorectName, m_ThereIsNoActivePlayer, m_EnterName and m_ThisNameIsAlreadyTaken.
		IncorectName = localization.GetValue("Dialogs", "IncorectName");
		ThereIsNoActivePlayer = localization.GetValue("Dialogs", "ThereIsNoActivePlayer");
		EnterName = localization.GetValue("Dialogs", "EnterYourName");
		ThisNameIsAlreadyTaken = localization.GetValue("Dialogs", "ThisNameIsAlreadyTaken");

		// Keys in the Comments section drop the Comment prefix: static CommentOnExit reads key
		// OnExit, and the same holds for all ten comment fields.
		CommentOnPlayPuzzles = localization.GetValue("Comments", "OnPlayPuzzles");
		CommentOnExit = localization.GetValue("Comments", "OnExit");
		CommentOnHelp = localization.GetValue("Comments", "OnHelp");
		CommentOnScore = localization.GetValue("Comments", "OnScore");
		CommentOnTrophy = localization.GetValue("Comments", "OnTrophy");
		CommentOnSettings = localization.GetValue("Comments", "OnSettings");
		CommentOnPlayRelax = localization.GetValue("Comments", "OnPlayRelax");
		CommentOnPlayAdventures = localization.GetValue("Comments", "OnPlayAdventures");
		CommentOnChoosePlayer = localization.GetValue("Comments", "OnChoosePlayer");

		// Read from the same Comments section but, unlike the nine above, has no inspector
		// counterpart.
		CommentOnGifts = localization.GetValue("Comments", "OnGifts");

		// The PartitialText section name and its keys must match the text file exactly as written
		// here, including their spelling.
		ForCompletingChapter = localization.GetValue("PartitialText", "ForCompletingChapter");
		Loading = localization.GetValue("PartitialText", "Loading");
		Adventure = localization.GetValue("PartitialText", "Adventure");
		Relaxetion = localization.GetValue("PartitialText", "Relaxetion");
		HelloPlayer = localization.GetValue("PartitialText", "HelloPlayer");
		Level = localization.GetValue("PartitialText", "Level");
		Chapter = localization.GetValue("PartitialText", "Chapter");
		LevelComplete = localization.GetValue("PartitialText", "LevelComplete");
		YouHaveFoundYourLostTreasures = localization.GetValue("PartitialText", "YouHaveFoundYourLostTreasures");
		YouLose = localization.GetValue("PartitialText", "YouLose");
		YouLostOneLife = localization.GetValue("PartitialText", "YouLostOneLife");
		BestScore = localization.GetValue("PartitialText", "BestScore");
		BonusLevel = localization.GetValue("PartitialText", "BonusLevel");
		ScoreGood = localization.GetValue("PartitialText", "ScoreGood");
		ScoreVeryGood = localization.GetValue("PartitialText", "ScoreVeryGood");
		ScoreAwesome = localization.GetValue("PartitialText", "ScoreAwesome");

		// Trophy defaults and the eleven numbered pairs use keys identical to the static field
		// names.
		DefaultTrophyNameText = localization.GetValue("Trophies", "DefaultTrophyNameText");
		DefaultTrophyStoryText = localization.GetValue("Trophies", "DefaultTrophyStoryText");

		Trophy1Name = localization.GetValue("Trophies", "Trophy1Name");
		Trophy1Story  = localization.GetValue("Trophies", "Trophy1Story");

		Trophy2Name = localization.GetValue("Trophies", "Trophy2Name");
		Trophy2Story  = localization.GetValue("Trophies", "Trophy2Story");

		Trophy3Name = localization.GetValue("Trophies", "Trophy3Name");
		Trophy3Story  = localization.GetValue("Trophies", "Trophy3Story");

		Trophy4Name = localization.GetValue("Trophies", "Trophy4Name");
		Trophy4Story  = localization.GetValue("Trophies", "Trophy4Story");

		Trophy5Name = localization.GetValue("Trophies", "Trophy5Name");
		Trophy5Story  = localization.GetValue("Trophies", "Trophy5Story");

		Trophy6Name = localization.GetValue("Trophies", "Trophy6Name");
		Trophy6Story  = localization.GetValue("Trophies", "Trophy6Story");

		Trophy7Name = localization.GetValue("Trophies", "Trophy7Name");
		Trophy7Story  = localization.GetValue("Trophies", "Trophy7Story");

		Trophy8Name = localization.GetValue("Trophies", "Trophy8Name");
		Trophy8Story  = localization.GetValue("Trophies", "Trophy8Story");

		Trophy9Name = localization.GetValue("Trophies", "Trophy9Name");
		Trophy9Story  = localization.GetValue("Trophies", "Trophy9Story");

		Trophy10Name = localization.GetValue("Trophies", "Trophy10Name");
		Trophy10Story  = localization.GetValue("Trophies", "Trophy10Story");

		Trophy11Name = localization.GetValue("Trophies", "Trophy11Name");
		Trophy11Story  = localization.GetValue("Trophies", "Trophy11Story");

		// Separator text read from Dividers/Numerical.
		NumericalDivider = localization.GetValue("Dividers", "Numerical");

		// Read last; the only order Start depends on is that localization exists before any
		// lookup.
		PressAnyKeyToContinue = localization.GetValue("Buttons", "PressAnyKeyToContinue");
	}
}
