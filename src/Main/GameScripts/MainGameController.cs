/*
 * Holds the game's run state in one component reached through the static Instance: the active
 * player's chapter, level and score for the chosen mode, loaded by UpdateData at Awake, and the
 * screen roots it switches between. Each Load method shows one screen root through LoadScreen,
 * which hides the one kept in currentScene. The trophy and gifts rooms open as overlays, so a
 * running level or puzzle stays active beneath them, and LoadGame or LoadPuzzleScreen then resume
 * it rather than restart it. The loading screen starts the music and, after one second, hands over
 * to the main menu.
 */
using UnityEngine;
using System.Collections;

public class MainGameController : MonoBehaviour {

	public static MainGameController Instance;
	public static bool cheat;

	public int currentChapter;
	public int currentLevel;
	public int maxChapter;
	public int maxLevel;
	public int puzzleLevel;
	public int score;
	public bool playWithTime;
	public string playerName;

	public PlayerData player;
	public SettingsData sData;
	public BonusesData bonuses;
	public TutorialsData tutorialData;
	public SoundController soundController;

	public GameObject currentScene;
	public GameObject LoadingScene;
	public GameObject MainMenuScene;
	public GameObject MapScene;
	public GameObject PlayGameScene;
	public GameObject PuzzleScene;
	public GameObject TrophyScene;
	public GameObject GiftsScene;
	public GameObject YouLoseScene;

	void Awake() {
		Instance = this;
		UpdateData();
	}

	// Loads the active player's data for the current mode (playWithTime) from the profiles.
	public void UpdateData() {
		UserProfiles profiles = new UserProfiles();
		sData = profiles.GetSettingsData();
		bonuses = profiles.GetBonusesData();
		player = UserProfiles.GetActivePlayerData();
		// With no active player, only the settings and tutorials are reset; playerName and the
		// progress fields keep whatever they held before.
		if(player == null) {
			// the settings that a new profile starts with (UserProfiles.AddSettingsNode)
			sData = new SettingsData { ShowHints = true, NiceCursor = true, MusicVolume = 0.5f, SoundVolume = 0.7f, NatiralSoundVolume = 0.5f };
			tutorialData = new TutorialsData();
			return;
		}
		tutorialData = UserProfiles.GetTutorialsData();
		playerName = player.name;
		// The a_ fields are read in timed mode and the r_ fields otherwise, so UpdateData must run
		// again after playWithTime changes for these fields to follow it.
		if(playWithTime) {
			currentChapter = player.a_currentChapter;
			currentLevel = player.a_currentLevel;
			maxChapter = player.a_maxChapter;
			maxLevel = player.a_maxLevel;
			score = player.a_Score;
		}
		else {
			currentChapter = player.r_currentChapter;
			currentLevel = player.r_currentLevel;
			maxChapter = player.r_maxChapter;
			maxLevel = player.r_maxLevel;
			score = player.r_Score;
		}
	}

	// Saves the progress, score and trophies of the active player for the current mode.
	public void SetData() {
		// The data is saved under playerName as UpdateData last set it, in the mode given by
		// playWithTime.
		UserProfiles.SetActivePlayerData(playerName, playWithTime);
	}

	public string GetChapterName(int chapter) {
		switch(chapter) {
		case 1: return Texts.Chapter1Name;
		case 2: return Texts.Chapter2Name;
		case 3: return Texts.Chapter3Name;
		case 4: return Texts.Chapter4Name;
		case 5: return Texts.Chapter5Name;
		case 6: return Texts.Chapter6Name;
		case 7: return Texts.Chapter7Name;
		case 8: return Texts.Chapter8Name;
		case 9: return Texts.Chapter9Name;
		}
		// Chapters outside 1 to 9 give an empty name.
		return string.Empty;
	}

	// Shows a screen in place of the current one; an overlay (trophy or gifts room) leaves a running level or puzzle under it.
	public void LoadScreen(GameObject screen, bool overlay = false) {
		if(!overlay) {
			// PlayGameScene and PuzzleScene must be assigned before any non-overlay load, because
			// activeSelf is read on them. They are hidden here even when they are not
			// currentScene, which happens when an overlay left them running.
			if(PlayGameScene != screen && PlayGameScene.activeSelf)
				NGUITools.SetActive(PlayGameScene, false);
			if(PuzzleScene != screen && PuzzleScene.activeSelf)
				NGUITools.SetActive(PuzzleScene, false);
		}
		if(currentScene != null && currentScene != screen && currentScene.activeSelf)
			if(!overlay || (currentScene != PlayGameScene && currentScene != PuzzleScene))
				NGUITools.SetActive(currentScene, false);
		NGUITools.SetActive(screen, true);
		currentScene = screen;
	}

	public void LoadLoadinScreen() {
		LoadScreen(LoadingScene);
		soundController.StartPlaying();
		StartCoroutine(Loading());
	}

	IEnumerator Loading() {
		yield return new WaitForSeconds(1f);
		LoadMainMenu();
	}

	public void LoadMainMenu() {
		LoadScreen(MainMenuScene);
		soundController.SwitchMusicClip(0);
		// The main menu is looked up by its GameObject name on each call.
		MainMenuController menu = GameObject.Find("MainMenuController").GetComponent<MainMenuController>();
		menu.UpdateHelloLable();
		// When there are no profiles at all, the player chooser opens at once.
		if(new UserProfiles().IsEmpty())
			menu.ChoosePlayer();
	}

	public void LoadMap() {
		LoadScreen(MapScene);
	}

	// Back from the trophy or gifts room the level goes on; otherwise (lost, restarted, finished) it starts anew.
	public void LoadGame() {
		ReloadOrResume(PlayGameScene);
	}

	public void LoadPuzzleScreen() {
		ReloadOrResume(PuzzleScene);
	}

	void ReloadOrResume(GameObject scene) {
		// Example: a level opens the trophy room, so PlayGameScene is active and TrophyScene is
		// current. The trophy room is then hidden, and the level becomes current without being
		// reloaded.
		if(scene.activeSelf && currentScene != scene) {
			NGUITools.SetActive(currentScene, false);
			currentScene = scene;
			return;
		}
		// Switching the root off first makes the activation in LoadScreen a fresh one, so its
		// components get OnEnable again and the screen starts anew.
		NGUITools.SetActive(scene, false);
		LoadScreen(scene);
	}

	public void LoadTrophyRoom() {
		LoadScreen(TrophyScene, true);
	}

	public void LoadGiftsScreen() {
		LoadScreen(GiftsScene, true);
	}

	public void LoadYouLoseScreen() {
		LoadScreen(YouLoseScene);
	}
}
