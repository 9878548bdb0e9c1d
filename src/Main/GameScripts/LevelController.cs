/*
 * Drives one playable level. On enable it spawns the chapter background and the board prefab for
 * the current chapter and level, and the prefab's tag decides between a match-three Board and a
 * MiniGameBoard; on disable it destroys both and resets the HUD. Play is sequenced through
 * ShowNotification: each message is revealed letter by letter, then StartNotification reads the
 * board's startTime and the message text to start play, finish the level or take a life. Gadget
 * counts live in the shared BonusesData, saved to MainGameController and the profile whenever a
 * count changes here. Trophies queue in trophiesStack and appear one at a time, and panels fade
 * through ActivatePanel plus the fade step in Update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class LevelController : MonoBehaviour 
{
	public GameObject restartPanel;
	public GameObject trophyPanel;
	public GameObject pausePanel;
	public GameObject optionsPanel;
	public GameObject quitPanel;
	public GameObject giftsPanel;
	public EndOfLevelPanel endOfLevelPanel;
	public EndOfMiniGamePanel endOfMiniGamePanel;
	public Tothem tothem;
	public UILabel chapterLabel;
	public UILabel scoreLable;
	public UILabel livesLable;
	public GameObject[] bonusesButtons;
	public GameObject[] disabledBonus;
	public Texture2D[] cursors;
	public ChapterBoards[] chaptersBoards;
	public GameObject[] backgrounds;
	/// <summary>
	/// Static, so the count survives the scene reloads that LoadGame triggers after a lost life.
	/// OnEnable refills it to 3 in timed mode once it has reached zero or below, and score trophies
	/// raise it.
	/// </summary>
	public static int lives = 3;
	public UISprite timeBar;
	public UIImageButton menuButton;
	private SettingsData sData;
	public BonusesData bData;
	/// <summary>
	/// True while a targeted gadget (indices 0, 2, 3, 4 or 5) waits for the player to pick a spot;
	/// a second press on any gadget button clears it instead of firing another gadget.
	/// </summary>
	public bool activeBonus = false;
	private Board match3BoardController = null;
	private MiniGameBoard minigameBoardController = null;
	/// <summary>
	/// addTime and addTimeTarget drive the Time gadget: Update lowers the board's startTime toward
	/// the target by 10 units per second until it arrives.
	/// </summary>
	private bool addTime = false;
	private float addTimeTarget;
	private int score;
	private bool showNotification = false;
	private bool notificationMoveTowards = false;
	private string notificatioText;
	/// <summary>
	/// Amount the Time gadget subtracts from the board's startTime, clamped so the target never
	/// drops below zero.
	/// </summary>
	public float addTimeValue = 0f;
	/// <summary>
	/// Zero-based copies of MainGameController's one-based current chapter and level, used to index
	/// backgrounds, chaptersBoards and statues.
	/// </summary>
	public int chapter;
	public int level;
	public Transform backgroundHolder;
	private ChapterArt chaptersArt = null;
	public GameObject notifivationLetter;
	public Transform notificationPanel;
	public GameObject endOfLevelEffect;
	/// <summary>
	/// Trophy ids waiting to be shown; OpenTrophyDlg always takes index 0, so trophies appear in
	/// the order TrophyChecker queued them.
	/// </summary>
	private List<int> trophiesStack = new List<int>();
	/// <summary>
	/// Trophy ids shown since the last ContinueAfterTrophyScene, which clears the list.
	/// </summary>
	public List<int> TrophyRoomStack = new List<int>();
	/// <summary>
	/// Trophy category of the latest award, or -1 when none is pending; ContinueAfterTrophyScene
	/// reads it to decide whether the tothem resumes.
	/// </summary>
	private int activeTrophy;
	/// <summary>
	/// Set by the debug keys so the end-of-level branches in StartNotification and TrophyChecker
	/// pass without their normal conditions; each branch that consumes it resets it.
	/// </summary>
	private bool Cheat = false;
	private UserProfiles m_UserProfile = new UserProfiles();
	/// <summary>
	/// Guards the debug level-complete key so it fires once per level; OnEnable resets it.
	/// </summary>
	private bool endLevel = false;
	/// <summary>
	/// Score already saved for this level in relax mode; displayed and saved scores add it to the
	/// board's score for the current run.
	/// </summary>
	private int relaxLevelScore;
	public GameObject[] tutorials;
	public GameObject scorePref;
	/// <summary>
	/// Blocks a second ShowNotification while letters are still appearing; it is cleared when the
	/// last letter shows, before the closing three-second wait.
	/// </summary>
	private bool notificationIsActive;
	public Camera frontCamera;
	public GameObject focusPausePanel;

	/// <summary>
	/// Writes the hints setting into the shared settings; DisableTutorial is where the settings are
	/// saved to the profile.
	/// </summary>
	private void ActivateTutorials(bool bChecked)
	{
		MainGameController.Instance.sData.ShowHints = bChecked;
	}

	/// <summary>
	/// Losing focus shows focusPausePanel and stops the board and tothem; regaining focus hides it
	/// and resumes play, and the same flag goes to the match-three board's HideJewels.
	/// </summary>
	void OnApplicationFocus(bool focusStatus)
	{
		//Pause or resume the game, show or hide the pause panel and the jewels on play board depending on focus.
		NGUITools.SetActive(focusPausePanel, !focusStatus);
		Play(focusStatus);

		if(match3BoardController!=null)
			match3BoardController.HideJewels(focusStatus);


	}

	/// <summary>
	/// Spawns a floating score label under trophyPanel's parent at local (x, y); the z scale of 0
	/// flattens it for the UI layer.
	/// </summary>
	public void ShowTripletScore(float x, float y, string text)
	{
		GameObject scoreObj = Instantiate(scorePref, Vector3.zero, Quaternion.identity) as GameObject;
		scoreObj.transform.parent = trophyPanel.transform.parent;
		scoreObj.transform.localScale = new Vector3(1f, 1f, 0f);
		scoreObj.transform.localPosition = new Vector3(x, y, 0f);
		scoreObj.transform.GetChild(0).GetComponent<UILabel>().text = text;
	}

	/// <summary>
	/// Every tutorial shows at most once, because its flag in tutorialData is set before the panel
	/// opens, and none show when hints are off. Some are tied to a specific level, for example case
	/// 4 only on chapter 2 level 1, while the gadget tutorials fire the first time that gadget is
	/// gained.
	/// </summary>
	void ShowTutorial(int tutorial)
	{
		if(MainGameController.Instance.sData.ShowHints)
			switch(tutorial)
			{
			case 0: //Tutorial on the first level that you can match jewels.
				if(MainGameController.Instance.currentChapter == 1 && MainGameController.Instance.currentLevel == 1)
					if(!MainGameController.Instance.tutorialData.tut0)
					{
						match3BoardController.ShowRandomHint();
						MainGameController.Instance.tutorialData.tut0 = true;
						EnableTutorial(tutorial);
					}
				break;
			case 1:
				if(!MainGameController.Instance.tutorialData.tut1)
				{
					MainGameController.Instance.tutorialData.tut1 = true;
					EnableTutorial(tutorial);
				}
				break;
			case 2: //Tutorial about how to play Minigames.
				if(MainGameController.Instance.currentChapter == 1 && MainGameController.Instance.currentLevel == 5)
					if(!MainGameController.Instance.tutorialData.tut2)
					{
						MainGameController.Instance.tutorialData.tut2 = true;
						EnableTutorial(tutorial);
					}
				break;
			case 3: //Tutorial about how to search for extra letters.
				if(MainGameController.Instance.currentChapter == 1 && MainGameController.Instance.currentLevel == 4)
					if(!MainGameController.Instance.tutorialData.tut3)
					{
						MainGameController.Instance.tutorialData.tut3 = true;
						EnableTutorial(tutorial);
					}
				break;
			case 4: //Tutorial about how you can match boxes.
				if(MainGameController.Instance.currentChapter == 2 && MainGameController.Instance.currentLevel == 1)
					if(!MainGameController.Instance.tutorialData.tut4)
					{
						MainGameController.Instance.tutorialData.tut4 = true;
						EnableTutorial(tutorial);
					}
				break;
			case 5: //Tutorial about Axe Gadget.
				if(!MainGameController.Instance.tutorialData.tut5)
				{
					MainGameController.Instance.tutorialData.tut5 = true;
					EnableTutorial(tutorial);
				}
				break;
			case 6: //Tutorial about holes.
				if(MainGameController.Instance.currentChapter == 2 && MainGameController.Instance.currentLevel == 3)
					if(!MainGameController.Instance.tutorialData.tut6)
					{
						MainGameController.Instance.tutorialData.tut6 = true;
						EnableTutorial(tutorial);
					}
				break;
			case 7: //Tutorial about Alarm Gadget.
				if(!MainGameController.Instance.tutorialData.tut7)
				{
					MainGameController.Instance.tutorialData.tut7 = true;
					EnableTutorial(tutorial);
				}
				break;
			case 8: //Tutorial about Brush Gadget.
				if(!MainGameController.Instance.tutorialData.tut8)
				{
					MainGameController.Instance.tutorialData.tut8 = true;
					EnableTutorial(tutorial);
				}
				break;
			case 9: //Tutorial about TNT Gadget.
				if(!MainGameController.Instance.tutorialData.tut9)
				{
					MainGameController.Instance.tutorialData.tut9 = true;
					EnableTutorial(tutorial);
				}
				break;
			case 10: //Tutorial about Rocket Gadget.
				if(!MainGameController.Instance.tutorialData.tut10)
				{
					MainGameController.Instance.tutorialData.tut10 = true;
					EnableTutorial(tutorial);
				}
				break;
			case 11: //Tutorial about Bomb Gadget.
				if(!MainGameController.Instance.tutorialData.tut11)
				{
					MainGameController.Instance.tutorialData.tut11 = true;
					EnableTutorial(tutorial);
				}
				break;
			case 12: //Tutorial about Shuffle Gadget.
				if(!MainGameController.Instance.tutorialData.tut12)
				{
					MainGameController.Instance.tutorialData.tut12 = true;
					EnableTutorial(tutorial);
				}
				break;
			case 13: //Tutorial about Meteor Gadget.
				if(!MainGameController.Instance.tutorialData.tut13)
				{
					MainGameController.Instance.tutorialData.tut13 = true;
					EnableTutorial(tutorial);
				}
				break;
			case 14: //Tutorial on the first level of the third chapter about the 9 side hole.
				if(MainGameController.Instance.currentChapter == 3 && MainGameController.Instance.currentLevel == 1)
					if(!MainGameController.Instance.tutorialData.tut14)
					{
						MainGameController.Instance.tutorialData.tut14 = true;
						EnableTutorial(tutorial);
					}
				break;
			}
	}

	/// <summary>
	/// The tutorial flags are saved before the panel opens. Play stops, and the menu button and
	/// every visible gadget button are disabled, which also stops Escape from opening the pause
	/// dialog.
	/// </summary>
	void EnableTutorial(int tutorial)
	{
		UserProfiles.SetTutorialsData();
		new GameObject("PanelActivation").AddComponent<PanelActivation>().ActivatePanel(tutorials[tutorial], true);
		Play(false);
		menuButton.isEnabled = false;
		foreach(GameObject bButton in bonusesButtons)
		{
			if(bButton.activeSelf)
			{
				bButton.GetComponent<UIButton>().isEnabled = false;
			}
		}
	}

	/// <summary>
	/// Resumes play and hides the first active tutorial it finds. Closing tutorial 0 opens tutorial
	/// 1 first, which pauses play again; the break keeps that newly shown tutorial from being
	/// hidden by the same pass.
	/// </summary>
	void DisableTutorial()
	{
		// Saves the settings, so a hints toggle made through ActivateTutorials while a tutorial
		// was open is kept.
		m_UserProfile.SetSettingsData(MainGameController.Instance.sData);
		Play(true);
		menuButton.isEnabled = true;
		foreach(GameObject bButton in bonusesButtons)
		{
			if(bButton.activeSelf)
			{
				bButton.GetComponent<UIButton>().isEnabled = true;
			}
		}
		for(int i = 0; i < tutorials.Length; i++)
		{
			if(tutorials[i].activeSelf)
			{
				if(i == 0)
					ShowTutorial(1);
				new GameObject("PanelActivation").AddComponent<PanelActivation>().ActivatePanel(tutorials[i], false);
				break;
			}
		}
	}

	/// <summary>
	/// Cleanup runs whenever the level object is turned off, so the next OnEnable starts from a
	/// fresh board, background and HUD.
	/// </summary>
	void OnDisable()
	{
		ChangeCursor(5);

		scoreLable.text = "0";

		if(match3BoardController!=null)
		{
			Destroy(match3BoardController.gameObject);
			// The static map belongs to the destroyed board; clearing it keeps the next Board from
			// seeing stale positions.
			Board.boardItemsMapPosition = null;
		}
		if(minigameBoardController!=null)
			Destroy(minigameBoardController.gameObject);

		if(backgroundHolder.childCount > 0)
		{
			foreach(Transform background in backgroundHolder)
			{
				Destroy(background.gameObject);
			}
		}

		if(notificationPanel.childCount > 0)
		{
			foreach(Transform letter in notificationPanel)
			{
				Destroy(letter.gameObject);
			}
		}

		NGUITools.SetActive(restartPanel, false);
		NGUITools.SetActive(giftsPanel, false);
		NGUITools.SetActive(trophyPanel, false);
		NGUITools.SetActive(pausePanel, false);
		NGUITools.SetActive(optionsPanel, false);
		NGUITools.SetActive(quitPanel, false);

		NGUITools.SetActive(endOfLevelPanel.gameObject, false);
		NGUITools.SetActive(endOfMiniGamePanel.gameObject, false);

		menuButton.isEnabled = true;
		timeBar.fillAmount = 1f;
		// -1 means no trophy is pending.
		activeTrophy = -1;

		foreach(GameObject bButton in bonusesButtons)
		{
			bButton.GetComponent<UIButton>().isEnabled = true;
		}
		foreach(GameObject tutorial in tutorials)
		{
			NGUITools.SetActive(tutorial, false);
		}
	}

	/// <summary>
	/// Derives the zero-based indices first, because the background, statues and later checks use
	/// them. For chapter 2 level 3, chapter is 1 and level is 2, backgrounds[1] is spawned, and the
	/// board path becomes "Prefabs/ChapterBoards/Boards/Board (2-3)".
	/// </summary>
	void OnEnable()
	{
		ChangeCursor(5);
		notificationIsActive = false;
		activeBonus = false;
		showNotification = false;
		notificationMoveTowards = false;
		Cheat = false;
		endLevel = false;
		addTime = false;

		chapter = MainGameController.Instance.currentChapter - 1;
		level = MainGameController.Instance.currentLevel - 1;

		GameObject background = Instantiate(backgrounds[chapter], Vector2.zero, Quaternion.identity) as GameObject;
		background.transform.parent = backgroundHolder;
		background.transform.localPosition = Vector3.zero;
		background.transform.localScale = new Vector2(1f,1f);

		chaptersArt = background.GetComponent<ChapterArt>();
		NGUITools.SetActive(tothem.gameObject,true);
		MainGameController.Instance.soundController.PlayEffect(33, false);
		MainGameController.Instance.soundController.StopMusic();
		MainGameController.Instance.soundController.PlayAmbient(MainGameController.Instance.currentChapter - 1);

		if(!MainGameController.Instance.playWithTime)
		{
			// In relax mode the label starts from the score already stored for this level; N0
			// groups thousands with no decimals under the current culture.
			relaxLevelScore = m_UserProfile.GetRelaxScore(MainGameController.Instance.currentChapter, MainGameController.Instance.currentLevel);
			scoreLable.text = string.Format("{0:N0}",relaxLevelScore);
		}

		if(MainGameController.Instance.playWithTime)
			lives = lives <= 0 ? 3 : lives;

		chapterLabel.text=MainGameController.Instance.currentChapter.ToString()+" - "+MainGameController.Instance.currentLevel.ToString();

		// Relax mode has no lives: the label shows "8" rotated 90 degrees, while timed mode shows
		// the lives count upright.
		livesLable.text = MainGameController.Instance.playWithTime ? lives.ToString() : "8";

		if(!MainGameController.Instance.playWithTime)	livesLable.transform.rotation = Quaternion.Euler(0f,0f,90f);
		else	livesLable.transform.rotation = Quaternion.Euler(0f,0f,0f);
		score = MainGameController.Instance.score;

		// The delay lets the board spawned below exist first, so ShowStarNotification can tell
		// which kind of board this level uses.
		Invoke("ShowStarNotification", 0.5f);

		GameObject board = Instantiate(Resources.Load("Prefabs/ChapterBoards/Boards/Board ("+MainGameController.Instance.currentChapter+"-"+
			                                              MainGameController.Instance.currentLevel+")"), Vector2.zero, Quaternion.identity) as GameObject;

		// A board tagged "Match3Board" is a match-three level; any other prefab is treated as a
		// minigame, where every gadget button is disabled.
		if(board.tag == "Match3Board")
			match3BoardController = board.GetComponent<Board>();
		else
		{
			minigameBoardController = board.GetComponent<MiniGameBoard>();
			foreach(GameObject bButton in bonusesButtons)
			{
				bButton.GetComponent<UIButton>().isEnabled = false;
			}
		}

		bData = MainGameController.Instance.bonuses;
		sData = m_UserProfile.GetSettingsData();

		// Runs after bData is loaded, because the button states come from its counts.
		DeactivateBonusButtons();
		UpdateStatue();
	}

	/// <summary>
	/// The opening notification also starts the level: when StartNotification finishes it and the
	/// board's startTime is still 0, play is enabled.
	/// </summary>
	private void ShowStarNotification()
	{
		if(match3BoardController != null)
		{
			ShowNotification(Texts.Level + " " + MainGameController.Instance.currentChapter + " - " + MainGameController.Instance.currentLevel);
		}
		else
		{
			ShowNotification(Texts.BonusLevel);
		}
	}

	/// <summary>
	/// Hides the statues of levels already passed; with level 2, statues[0] and statues[1] are
	/// hidden. When a minigame ends a chapter (endOfChapter true and no match-three board), every
	/// statue is hidden.
	/// </summary>
	private void UpdateStatue(bool endOfChapter = false)
	{
		if(match3BoardController == null && endOfChapter)
			foreach(GameObject statue in chaptersArt.statues)
			{
				NGUITools.SetActive(statue, false);
			}
		else
			for(int i=0; i<level; i++)
			{
				NGUITools.SetActive(chaptersArt.statues[i], false);
			}
	}

	/// <summary>
	/// Eight gadget slots: a count of zero or less shows the disabled placeholder in place of the
	/// button, otherwise child 1 of the button shows the count.
	/// </summary>
	private void DeactivateBonusButtons()
	{
		for(int i=0; i < 8; i++)
		{
			if(bData.GetBonusInfo(i)<=0)
			{
				NGUITools.SetActive(bonusesButtons[i],false);
				NGUITools.SetActive(disabledBonus[i],true);
		   	}
			else
			{
				NGUITools.SetActive(bonusesButtons[i],true);
				NGUITools.SetActive(disabledBonus[i],false);
				bonusesButtons[i].transform.GetChild(1).GetComponent<UILabel>().text = bData.GetBonusInfo(i).ToString();
			}
		}
	}

	/// <summary>
	/// Escape toggles the pause dialog only while the menu button is enabled, so it does nothing
	/// during tutorials and end-of-level notifications.
	/// </summary>
	void Update () 
	{
		if(Input.GetKeyDown(KeyCode.Escape) && menuButton.isEnabled)
		{
			if(!pausePanel.activeSelf)
			{
				OpenPauseDlg();
			}
			else
			{
				ClosePauseDlg();
			}
		}

		// With the global cheat flag set and the trophy scene closed, these keys force level
		// completion, feed chosen values to TrophyChecker or grant gadgets.
		if(MainGameController.cheat && !MainGameController.Instance.TrophyScene.activeSelf)
		{
			if(Input.GetKeyDown(KeyCode.Q) && !endLevel)
			{
				ShowNotification(Texts.LevelComplete);
				Cheat = true;
				endLevel = true;
				if(minigameBoardController!=null)
				{
					minigameBoardController.isActive = false;
					MiniGameBoard.currentMGState = MiniGameBoard.MGState.GAMEOVER;
				}
				else
				{
					match3BoardController.isActive = false;
				}
			}

			if(Input.GetKeyDown(KeyCode.Y))
			{
				TrophyChecker(new TrophyCheck(1, 250000));
			}

			if(Input.GetKeyDown(KeyCode.U))
			{
				TrophyChecker(new TrophyCheck(1, 500000));
			}

			if(Input.GetKeyDown(KeyCode.I))
			{
				TrophyChecker(new TrophyCheck(1, 1000000));
			}

			if(Input.GetKeyDown(KeyCode.O))
			{
				TrophyChecker(new TrophyCheck(TrophyCheck.Requesment.TOTHEM, 5));
			}

			if(Input.GetKeyDown(KeyCode.P))
			{
				TrophyChecker(new TrophyCheck(3, 3));
			}

			if(Input.GetKeyDown(KeyCode.J))
			{
				TrophyChecker(new TrophyCheck(3, 5));
			}

			if(Input.GetKeyDown(KeyCode.K))
			{
				TrophyChecker(new TrophyCheck(4, 10));
			}

			if(Input.GetKeyDown(KeyCode.L))
			{
				TrophyChecker(new TrophyCheck(4, 15));
			}

			if(Input.GetKeyDown(KeyCode.V))
			{
				TrophyChecker(new TrophyCheck(5, 15));
				Cheat = true;
			}

			if(Input.GetKeyDown(KeyCode.B))
			{
				TrophyChecker(new TrophyCheck(6, 5));
				Cheat = true;
			}

			if(Input.GetKeyDown(KeyCode.N))
			{
				TrophyChecker(new TrophyCheck(0, 0));
				Cheat = true;
			}
			//Testing purposes only
			if(Input.GetKeyDown(KeyCode.Keypad1))
			{
				AddBonus(0);
			}
			if(Input.GetKeyDown(KeyCode.Keypad2))
			{
				AddBonus(1);
			}
			if(Input.GetKeyDown(KeyCode.Keypad3))
			{
				AddBonus(2);
			}
			if(Input.GetKeyDown(KeyCode.Keypad4))
			{
				AddBonus(3);
			}
			if(Input.GetKeyDown(KeyCode.Keypad5))
			{
				AddBonus(4);
			}
			if(Input.GetKeyDown(KeyCode.Keypad6))
			{
				AddBonus(5);
			}
			if(Input.GetKeyDown(KeyCode.Keypad7))
			{
				AddBonus(6);
			}
			if(Input.GetKeyDown(KeyCode.Keypad8))
			{
				AddBonus(7);
			}
		}

		// The Time gadget's animation: startTime steps toward addTimeTarget by 10 units per second
		// of frame time.
		if(addTime && match3BoardController != null)
		{
			match3BoardController.startTime = Mathf.MoveTowards(match3BoardController.startTime, addTimeTarget, Time.deltaTime*10f);
			if(match3BoardController.startTime <= addTimeTarget)
				addTime = false;
		}

		if(addTime && match3BoardController != null)
		{
			match3BoardController.startTime = Mathf.MoveTowards(match3BoardController.startTime, addTimeTarget, Time.deltaTime*10f);
			if(match3BoardController.startTime <= 0f)
				addTime = false;
		}

		// Fades the panel last given to ActivatePanel at 4 alpha units per second, about a quarter
		// second for a full fade, and copies its alpha to child UIPanels so nested panels fade
		// together. A fade-out turns the panel off once alpha reaches 0.
		if(fading)
		{
			if(currentPanelState)
			{
				currentPanel.GetComponent<UIPanel>().alpha = Mathf.MoveTowards(currentPanel.GetComponent<UIPanel>().alpha,1f, Time.deltaTime*4f);
				foreach(Transform child in currentPanel.transform)
				{
					if(child.GetComponent<UIPanel>() != null)
						child.GetComponent<UIPanel>().alpha = currentPanel.GetComponent<UIPanel>().alpha;
				}
			}
			else
			{
				currentPanel.GetComponent<UIPanel>().alpha = Mathf.MoveTowards(currentPanel.GetComponent<UIPanel>().alpha,0f, Time.deltaTime*4f);
				foreach(Transform child in currentPanel.transform)
				{
					if(child.GetComponent<UIPanel>() != null)
						child.GetComponent<UIPanel>().alpha = currentPanel.GetComponent<UIPanel>().alpha;
				}
				if(currentPanel.GetComponent<UIPanel>().alpha == 0)
					NGUITools.SetActive(currentPanel, currentPanelState);
			}
		}
	}

	/// <summary>
	/// Reveals one letter every 0.05 seconds, starting a new coroutine for each next index.
	/// Completion and loss messages freeze the board; the completion messages also disable the
	/// gadget and menu buttons and play their sound on the first letter only.
	/// </summary>
	private IEnumerator StartNotification(GameObject[] letters, int index = 0)
	{
		if(notificatioText == Texts.LevelComplete || notificatioText == Texts.YouHaveFoundYourLostTreasures)
		{
			if(index == 0)
			{
				foreach(GameObject bButton in bonusesButtons)
				{
					bButton.GetComponent<UIButton>().isEnabled = false;
				}
				menuButton.isEnabled = false;
				MainGameController.Instance.soundController.PlayEffect(37, false);
				if(minigameBoardController!=null)
				{
					minigameBoardController.isActive = false;
				}
				else
				{
					match3BoardController.isActive = false;
				}
			}
		}

		if(notificatioText == Texts.YouLose || notificatioText == Texts.YouLostOneLife)
		{
			MainGameController.Instance.soundController.PlayEffect(21, false);
			if(minigameBoardController!=null)
			{
				minigameBoardController.isActive = false;
			}
			else
			{
				match3BoardController.isActive = false;
			}
		}

		letters[index].SetActive(true);

		yield return new WaitForSeconds(0.05f);

		index++;

	    if(index < notificatioText.Length)
		{
			StartCoroutine(StartNotification(letters, index));
		}
		else
		{
			// Cleared before the three-second hold, so a new notification may start during it.
			notificationIsActive = false;
			yield return new WaitForSeconds(3f);

			// After the hold, the board's startTime and the message pick the outcome. A startTime
			// of 0 means the level has not started, so play begins and the level-specific
			// tutorials are checked. A completion message or Cheat finishes the level, and a
			// startTime that has reached levelTime costs a life.
			if(match3BoardController != null)
			{
				if(match3BoardController.startTime == 0f && notificatioText != Texts.LevelComplete && notificatioText != Texts.YouHaveFoundYourLostTreasures)
				{
					match3BoardController.isActive = true;
					tothem.isActive = true;
					ShowTutorial(0);
					ShowTutorial(3);
					ShowTutorial(4);
					ShowTutorial(6);
					ShowTutorial(14);
				}
				else if(notificatioText == Texts.LevelComplete || Cheat)
				{
					Cheat = false;
					MainGameController.Instance.score += match3BoardController.score;
					StartCoroutine(ShowEndOfLevelPanel(6f));
					if(!MainGameController.Instance.playWithTime)
						m_UserProfile.SetRelaxScore(MainGameController.Instance.currentChapter, MainGameController.Instance.currentLevel, match3BoardController.score + relaxLevelScore);
					// maxLevel only advances when the level just finished is the furthest one
					// unlocked, so replaying an earlier level unlocks nothing.
					if(MainGameController.Instance.maxLevel == MainGameController.Instance.currentLevel && MainGameController.Instance.currentChapter == MainGameController.Instance.maxChapter)
					{
						MainGameController.Instance.maxLevel++;
					}
					MainGameController.Instance.currentLevel++;
					// level is raised before EndLevelUpdateStatue runs, so two seconds later the
					// finished level's statue is hidden too.
					level++;
					GameObject effect = Instantiate(endOfLevelEffect, endOfLevelEffect.transform.position, endOfLevelEffect.transform.rotation) as GameObject;
					NGUITools.SetActive(effect, true);
					StartCoroutine(EndLevelUpdateStatue());
				}
				else if(match3BoardController.startTime >= match3BoardController.levelTime)
				{
					// The last life sends the player to the lose screen; otherwise LoadGame
					// reloads the level, and the static lives value carries over.
					lives--;

					if(lives == 0)
					{
						MainGameController.Instance.soundController.StopAmbient();
						MainGameController.Instance.LoadYouLoseScreen();
					}
					else
					{
						MainGameController.Instance.LoadGame();
					}
				}
			}
			else
			{
				if(minigameBoardController.startTime == 0f)
				{
					minigameBoardController.isActive = true;
					ShowTutorial(2);
				}
				else
				{
					// A finished minigame at the unlock frontier opens the next chapter: maxLevel
					// resets to 1 and maxChapter grows, except on chapter 9, or when this is the
					// last board of the last chapter. In timed mode the gifts dialog follows;
					// otherwise, or away from the frontier, the end panel appears after 6 seconds.
					if(minigameBoardController.CheckForEndOfGame() || Cheat)
					{
						GameObject effect = Instantiate(endOfLevelEffect, endOfLevelEffect.transform.position, endOfLevelEffect.transform.rotation) as GameObject;
						NGUITools.SetActive(effect, true);
						StartCoroutine(EndLevelUpdateStatue(true));
						if(MainGameController.Instance.maxLevel == MainGameController.Instance.currentLevel && MainGameController.Instance.currentChapter == MainGameController.Instance.maxChapter)
						{
							if(chaptersBoards.Length == MainGameController.Instance.currentChapter && chaptersBoards[chapter].boards.Length == MainGameController.Instance.currentLevel)
							{
								//Do nothing
							}
							else
							{
								MainGameController.Instance.maxLevel = 1;
								if(MainGameController.Instance.currentChapter == MainGameController.Instance.maxChapter &&
								   MainGameController.Instance.currentChapter != 9)
									MainGameController.Instance.maxChapter++;
							}


							if(MainGameController.Instance.playWithTime)
								OpenGiftsDlg();
							else
								StartCoroutine(ShowEndOfLevelPanel(6f));
						}
						else
							StartCoroutine(ShowEndOfLevelPanel(6f));
					}
				}
			}
		}
	}

	/// <summary>
	/// The two-second wait lets the end-of-level effect play before the statues change.
	/// </summary>
	private IEnumerator EndLevelUpdateStatue(bool endOfChapter = false)
	{
		yield return new WaitForSeconds(2f);
		UpdateStatue(endOfChapter);
	}

	/// <summary>
	/// Ignored while a notification is still revealing letters. One hidden letter object is made
	/// per character and laid out left to right. width adds every letter's size except the last:
	/// three letters with relativeSize.x 0.5 each are 64 units apart, width is 128, and the panel
	/// moves to x = -64 + 230 = 166. The letter objects stay under notificationPanel until
	/// OnDisable destroys them.
	/// </summary>
	public void ShowNotification(string message)
	{
		if(!notificationIsActive)
		{
			notificationIsActive = true;
			notificatioText = message;
			tothem.isActive = false;
			GameObject[] letters = new GameObject[message.Length];
			float width = 0f;
			for(int i=0; i < message.Length; i++)
			{
				GameObject letter = Instantiate(notifivationLetter, Vector3.zero, Quaternion.identity) as GameObject;
				letter.transform.parent = notificationPanel;
				letter.transform.localScale = new Vector2(1f,1f);
				letter.transform.localPosition = Vector3.zero;
				letter.transform.GetChild(0).GetComponent<UILabel>().text = notificatioText[i].ToString();
				letter.transform.localPosition = new Vector3(width, 0f, 0f);
				float size = (letter.transform.GetChild(0).GetComponent<UILabel>().relativeSize.x)*128;
				width += (i==message.Length-1) ? 0 : size;
				letters[i] = letter;
				letter.SetActive(false);
			}
			notificationPanel.localPosition = new Vector3(-width/2 + 230, notificationPanel.localPosition.y, notificationPanel.localPosition.z);
			StartCoroutine(StartNotification(letters,0));
		}

	}

	/// <summary>
	/// Works only while the board's goldHolder has children. Indices 0 and 2 to 5 arm a targeted
	/// gadget on the board and swap the cursor; their counts drop later through
	/// UpdateActiveBonusesData. Time (1), Shuffle (6) and Meteor (7) act at once and lose one use
	/// here. If a targeted gadget is already armed, the press only disarms it.
	/// </summary>
	public void Bonus(GameObject button)
	{
		if(match3BoardController.goldHolder.childCount > 0)
		{
			if(!activeBonus)
			{
				if(button == bonusesButtons[0])
				{
					activeBonus = true;
					match3BoardController.UseGadget(0);
					ChangeCursor(0);
				}
				else if(button == bonusesButtons[1])
				{
					bData.Time--;
					BonusAddTime();
					EnableBonusesButtons(1, bData.Time);
					ChangeCursor(5);
					MainGameController.Instance.soundController.PlayEffect(16, false);
				}
				else if(button == bonusesButtons[2])
				{
					activeBonus = true;
					match3BoardController.UseGadget(2);
					ChangeCursor(1);
				}
				else if(button == bonusesButtons[3])
				{
					activeBonus = true;
					match3BoardController.UseGadget(3);
					ChangeCursor(2);
				}
				else if(button == bonusesButtons[4])
				{
					activeBonus = true;
					match3BoardController.UseGadget(4);
					ChangeCursor(3);
				}
				else if(button == bonusesButtons[5])
				{
					activeBonus = true;
					match3BoardController.UseGadget(5);
					ChangeCursor(4);
				}
				else if(button == bonusesButtons[6])
				{
					bData.Shuffle--;
					match3BoardController.PopulateWithNewJewels();
					EnableBonusesButtons(6, bData.Shuffle);
					ChangeCursor(5);
					MainGameController.Instance.soundController.PlayEffect(15, false);
				}
				else if(button == bonusesButtons[7])
				{
					bData.Metheor--;
					match3BoardController.MetheroRain();
					EnableBonusesButtons(7, bData.Metheor);
					ChangeCursor(5);
					MainGameController.Instance.soundController.PlayEffect(10, false);
				}
				// Only instant gadgets reach this save; an armed gadget is saved when
				// UpdateActiveBonusesData spends it.
				if(!activeBonus)
					UpdateBonusesData();
			}
			else
			{
				activeBonus = false;
				ChangeCursor(5);
			}
		}
	}

	/// <summary>
	/// Gains one use of a gadget, refreshes its button and shows that gadget's tutorial the first
	/// time; the new count is saved at the end.
	/// </summary>
	public void AddBonus(int bonus)
	{
	
		switch(bonus)
		{
		case 0:
			bData.Axe++;
			EnableBonusesButtons(0, bData.Axe);
			ShowTutorial(5);
			break;
		case 1:
			bData.Time++;
			EnableBonusesButtons(1, bData.Time);
			ShowTutorial(7);
			break;
		case 2:
			bData.Brush++;
			EnableBonusesButtons(2, bData.Brush);
			ShowTutorial(8);
			break;
		case 3:
			bData.TNT++;
			EnableBonusesButtons(3, bData.TNT);
			ShowTutorial(9);
			break;
		case 4:
			bData.Rocket++;
			EnableBonusesButtons(4, bData.Rocket);
			ShowTutorial(10);
			break;
		case 5:
			bData.Bomb++;
			EnableBonusesButtons(5, bData.Bomb);
			ShowTutorial(11);
			break;
		case 6:
			bData.Shuffle++;
			EnableBonusesButtons(6, bData.Shuffle);
			ShowTutorial(12);
			break;
		case 7:
			bData.Metheor++;
			EnableBonusesButtons(7, bData.Metheor);
			ShowTutorial(13);
			break;
		}

		UpdateBonusesData();
	}

	/// <summary>
	/// Spends a targeted gadget once it has been used on the board. Indices 1, 6 and 7 have no case
	/// because Bonus already decremented them; the cursor reset and the save run for any index.
	/// </summary>
	public void UpdateActiveBonusesData(int bonus)
	{
		switch(bonus)
		{
		case 0:
			bData.Axe--;
			EnableBonusesButtons(0, bData.Axe);
			break;
		case 2:
			bData.Brush--;
			EnableBonusesButtons(2, bData.Brush);
			break;
		case 3:
			bData.TNT--;
			EnableBonusesButtons(3, bData.TNT);
			break;
		case 4:
			bData.Rocket--;
			EnableBonusesButtons(4, bData.Rocket);
			break;
		case 5:
			bData.Bomb--;
			EnableBonusesButtons(5, bData.Bomb);
			break;
		}
		ChangeCursor(5);
		UpdateBonusesData();
	}

	/// <summary>
	/// Shows the button when the count is positive and the placeholder otherwise, writes the count
	/// into child 1, and restarts the particle effect on child 2 to mark the change.
	/// </summary>
	public void EnableBonusesButtons(int button, int val)
	{
		MainGameController.Instance.soundController.PlayEffect(35, false);
		MainGameController.Instance.soundController.PlayEffect(32, false);
		bool active = val > 0 ? true : false;
		NGUITools.SetActive(bonusesButtons[button], active);
		NGUITools.SetActive(disabledBonus[button], !active);
		bonusesButtons[button].transform.GetChild(1).GetComponent<UILabel>().text = val.ToString();
		bonusesButtons[button].transform.GetChild(2).gameObject.SetActive(true);
		bonusesButtons[button].transform.GetChild(2).particleSystem.Play();
	}

	/// <summary>
	/// Cursor swaps happen only with the NiceCursor setting on; the index-5 cursor is the one every
	/// reset path uses.
	/// </summary>
	public void ChangeCursor(int cursor)
	{
		if(MainGameController.Instance.sData.NiceCursor)
			Cursor.SetCursor(cursors[cursor], Vector2.zero, CursorMode.Auto);
	}

	/// <summary>
	/// Saves bData both to MainGameController and to the profile, so the counts carry over to later
	/// levels.
	/// </summary>
	public void UpdateBonusesData()
	{
		MainGameController.Instance.bonuses = bData;
		m_UserProfile.SetBonusesData(bData);
	}

	/// <summary>
	/// State for the single fade that Update animates; a new ActivatePanel call replaces the panel
	/// being faded.
	/// </summary>
	private bool fading = false;
	private GameObject currentPanel;
	private bool currentPanelState;

	/// <summary>
	/// Showing sets alpha to 0 before turning the panel on, so it fades in from transparent. Hiding
	/// leaves it on until Update has faded it to 0.
	/// </summary>
	public void ActivatePanel(GameObject panel, bool show)
	{
		if(show)
		{
			panel.GetComponent<UIPanel>().alpha = 0;
			NGUITools.SetActive(panel, show);
		}
		currentPanel = panel;
		currentPanelState = show;
		fading = true;
	}
	/// <summary>
	/// Starts or stops the tothem and whichever board this level has.
	/// </summary>
	public void Play(bool activate)
	{
		tothem.isActive = activate;
		if(match3BoardController != null)
		{
			match3BoardController.isActive = activate;
		}
		else
		{
			minigameBoardController.isActive = activate;
		}
	}
	public void OpenGiftsDlg()
	{
		ActivatePanel(giftsPanel, true);
		giftsPanel.GetComponent<GiftsPanel>().ActivateGift();
		MainGameController.Instance.soundController.PlayEffect(35, false);
	}

	/// <summary>
	/// Pauses play, then moves the oldest queued trophy into the panel and into TrophyRoomStack;
	/// the queue must not be empty here.
	/// </summary>
	public void OpenTrophyDlg()
	{
		tothem.isActive = false;
		if(match3BoardController != null)
		{
			match3BoardController.isActive = false;
		}
		trophyPanel.GetComponent<TrophyPanel>().ActivateTrophy(trophiesStack[0]);
		TrophyRoomStack.Add(trophiesStack[0]);
		trophiesStack.RemoveAt(0);
		ActivatePanel(trophyPanel, true);
		MainGameController.Instance.soundController.PlayEffect(35, false);
	}


	/// <summary>
	/// Shows queued trophies one after another, and loads the trophy room after the last one.
	/// </summary>
	public void CloseTrophyDlg()
	{
		trophyPanel.GetComponent<TrophyPanel>().DeactivateTrophy();
		ActivatePanel(trophyPanel, false);
		if(trophiesStack.Count == 0)
			MainGameController.Instance.LoadTrophyRoom();
		else
			OpenTrophyDlg();
	}

	public void CloseGiftsDlg()
	{
		giftsPanel.GetComponent<GiftsPanel>().DeactivateTrophy();
		ActivatePanel(giftsPanel, false);
		MainGameController.Instance.LoadGiftsScreen();

	}

	/// <summary>
	/// After the delay, shows the matching end panel once; the activeSelf check stops a second call
	/// from refilling an open panel. In relax mode the score shown includes the stored relax score.
	/// </summary>
	private IEnumerator ShowEndOfLevelPanel(float delay)
	{
		yield return new WaitForSeconds(delay);
		if(match3BoardController != null && !endOfLevelPanel.gameObject.activeSelf)
		{
			new GameObject("PanelActivation").AddComponent<PanelActivation>().ActivatePanel(endOfLevelPanel.gameObject, true);
			endOfLevelPanel.SetEndOfLevelPanelData(MainGameController.Instance.playWithTime ? match3BoardController.score : match3BoardController.score + relaxLevelScore, 
			                                       match3BoardController.longestChaine, match3BoardController.bestCombo,match3BoardController.startTime, 
			                                       match3BoardController.levelTime);
		}
		else if(minigameBoardController != null && !endOfMiniGamePanel.gameObject.activeSelf)
		{
			new GameObject("PanelActivation").AddComponent<PanelActivation>().ActivatePanel(endOfMiniGamePanel.gameObject, true);
			endOfMiniGamePanel.SetEndOfMiniGamePanelData(MainGameController.Instance.playWithTime ? minigameBoardController.score : minigameBoardController.score + relaxLevelScore, minigameBoardController.startTime);
		}
	}

	public void ContinueAfterGiftsScene()
	{
		StartCoroutine(ShowEndOfLevelPanel(1f));
	}

	/// <summary>
	/// Resumes play after the trophy room. The tothem stays off when the last trophy came from
	/// category 0, 5 or 6. If the board already reached game over, the completion notification runs
	/// again so the end-of-level sequence continues.
	/// </summary>
	public void ContinueAfterTrophyScene()
	{
		if(activeTrophy != 0 && activeTrophy != 5 && activeTrophy != 6)
			tothem.isActive = true;

		if(match3BoardController != null)
			match3BoardController.isActive = true;
		activeTrophy = -1;

		if(match3BoardController != null && Board.theBoardState == Board.BState.GAMEOVER || 
		   minigameBoardController != null && MiniGameBoard.currentMGState == MiniGameBoard.MGState.GAMEOVER)
			ShowNotification(Texts.LevelComplete);

		TrophyRoomStack.Clear();
		UserProfiles.SetTrophyData();
	}

	/// <summary>
	/// A level can be restarted only with lives left; otherwise the lose screen loads.
	/// </summary>
	public void RestartLevel()
	{
		if(lives == 0)
		{
			MainGameController.Instance.soundController.StopAmbient();
			MainGameController.Instance.LoadYouLoseScreen();
		}
		else
		{
			MainGameController.Instance.LoadGame();
		}
	}

	public void OpenRestartDlg()
	{
		ActivatePanel(restartPanel, true);
	}
	public void CloseRestartDlg()
	{
		ActivatePanel(restartPanel, false);
	}

	/// <summary>
	/// Opens only while a board is active, so it does nothing during notifications or an already
	/// open pause; any armed gadget is turned off.
	/// </summary>
	public void OpenPauseDlg()
	{
		if(minigameBoardController!=null && minigameBoardController.isActive || match3BoardController!=null && match3BoardController.isActive)
		{
			Play(false);
			ActivatePanel(pausePanel, true);
			ChangeCursor(5);
			if(match3BoardController != null)
				match3BoardController.ActivateGadget(false);
		}
	}
	public void OpenOptionsDlg()
	{
		ActivatePanel(optionsPanel, true);
	}
	public void CloseOptionsDlg()
	{
		optionsPanel.GetComponent<SettingsDlg>().SetSettingsData();
		ActivatePanel(optionsPanel, false);
	}
	/// <summary>
	/// Escape and the close button peel one layer at a time: options or quit close first, and play
	/// resumes only when the pause dialog itself closes.
	/// </summary>
	public void ClosePauseDlg()
	{
		if(optionsPanel.activeSelf)
		{
			ActivatePanel(optionsPanel, false);
		}
		else if(quitPanel.activeSelf)
		{
			ActivatePanel(quitPanel, false);
		}
		else
		{
			Play(true);
			ActivatePanel(pausePanel, false);
		}
	}
	public void OpenQuitDlg()
	{
		ActivatePanel(quitPanel, true);
	}
	public void CloseQuitDlg()
	{
		ActivatePanel(quitPanel, false);
	}

	public void LoadMainMenu()
	{
		MainGameController.Instance.SetData();
		MainGameController.Instance.soundController.StopAmbient();
		MainGameController.Instance.LoadMainMenu();

	}

	/// <summary>
	/// After a minigame the map opens at the furthest chapter. With maxLevel 0 in chapter 1, the
	/// first level loads directly. With maxLevel 1 in a later chapter, the map opens at the chapter
	/// just unlocked. If the current level is the furthest one unlocked, the main menu loads
	/// instead. Progress is saved at the end in every case.
	/// </summary>
	public void LoadMapScreen()
	{
		MainGameController.Instance.soundController.StopAmbient();
		if(minigameBoardController!=null)
		{
			MainGameController.Instance.currentChapter = MainGameController.Instance.maxChapter;
			if(MainGameController.Instance.maxLevel == 0 && MainGameController.Instance.maxChapter == 1)
			{
				MainGameController.Instance.maxLevel++;
				MainGameController.Instance.currentLevel = MainGameController.Instance.maxLevel;
				MainGameController.Instance.LoadGame();
			}
			else if(MainGameController.Instance.maxLevel == 1 && MainGameController.Instance.maxChapter > 1)
			{
				MainGameController.Instance.currentLevel = MainGameController.Instance.maxLevel;
				MainGameController.Instance.currentChapter = MainGameController.Instance.maxChapter;
				MainGameController.Instance.LoadMap();
			}
			else if(MainGameController.Instance.maxLevel > 0 && MainGameController.Instance.currentLevel == MainGameController.Instance.maxLevel)
			{
				MainGameController.Instance.LoadMainMenu();
			}
			else
			{
				MainGameController.Instance.LoadMap();
			}
		}
		else
		{
			MainGameController.Instance.LoadMap();
		}
		MainGameController.Instance.SetData();
	}

	/// <summary>
	/// Relax mode shows the stored score plus this run's score. The format pattern is built around
	/// Texts.NumericalDivider and parsed with the invariant culture, so the result does not depend
	/// on the device locale.
	/// </summary>
	public void UpdateScoreLable(int score)
	{
		this.score = MainGameController.Instance.playWithTime ? score : score + relaxLevelScore;
		scoreLable.text = this.score.ToString("0"+Texts.NumericalDivider+"0", System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// startTime grows as the level runs, so giving time means lowering it: startTime 50 with
	/// addTimeValue 20 gives a target of 30, and startTime 10 gives 0.
	/// </summary>
	private void BonusAddTime()
	{
		addTimeTarget = (match3BoardController.startTime - addTimeValue) <= 0 ? 0 : match3BoardController.startTime - addTimeValue;
		addTime = true;
	}


	/// <summary>
	/// Each trophy category maps check.value to a player flag, and each flag is awarded once. An
	/// award pushes a trophy id and records the category in activeTrophy. Returns true only when
	/// this call opens the trophy dialog, which needs a non-empty queue and a closed panel.
	/// </summary>
	public bool TrophyChecker(TrophyCheck check)
	{
		switch(check.trophy)
		{
		case 0: //Finished game
			// && binds tighter than ||, so Cheat alone passes; otherwise this must be the last
			// board of the last chapter with the minigame at game over.
			if(chaptersBoards.Length == MainGameController.Instance.currentChapter && chaptersBoards[chapter].boards.Length == MainGameController.Instance.currentLevel &&
			   MiniGameBoard.currentMGState == MiniGameBoard.MGState.GAMEOVER || Cheat)
			{
				if(!MainGameController.Instance.player.FinishedGame)
				{
					MainGameController.Instance.player.FinishedGame = true;
					trophiesStack.Add(4);
					activeTrophy = check.trophy;
					Cheat = false;
				}
			}
			break;
		case 1: //250k, 500k and 1kk score, each one adds a life
			// One score trophy per call: 600000 awards only the 500k trophy, so lower trophies not
			// yet awarded need their own calls. Each award adds a life.
			if(check.value >= 250000 && check.value < 500000)
			{
				if(!MainGameController.Instance.player.Points250k)
				{
					MainGameController.Instance.player.Points250k = true;
					trophiesStack.Add(1);
					activeTrophy = check.trophy;
					lives++;
				}
			}
		else if(check.value >= 500000 && check.value < 1000000)
			{
				if(!MainGameController.Instance.player.Points500k)
				{
					MainGameController.Instance.player.Points500k = true;
					trophiesStack.Add(2);
					activeTrophy = check.trophy;
					lives++;
				}
			}
		else if(check.value >= 1000000)
			{
				if(!MainGameController.Instance.player.Points1kk)
				{
					MainGameController.Instance.player.Points1kk = true;
					trophiesStack.Add(3);
					activeTrophy = check.trophy;
					lives++;
				}
			}
			break;
		case 2:
			if(check.value >= 3)
			{
				if(!MainGameController.Instance.player.FiveTimesTothem)
				{
					MainGameController.Instance.player.FiveTimesTothem = true;
					trophiesStack.Add(0);
					activeTrophy = check.trophy;
				}
			}
			break;
		case 3:
			// A value of exactly 3 or at least 5 counts; 4 awards nothing.
			if(check.value == 3)
			{
				if(!MainGameController.Instance.player.ThreeTimesOneColor)
				{
					MainGameController.Instance.player.ThreeTimesOneColor = true;
					trophiesStack.Add(5);
					activeTrophy = check.trophy;
				}
			}
			else if(check.value >= 5)
			{
				if(!MainGameController.Instance.player.FiveTimesOneColor)
				{
					MainGameController.Instance.player.FiveTimesOneColor = true;
					trophiesStack.Add(6);
					activeTrophy = check.trophy;
				}
			}
			break;	
		case 4: //10 boxes in one move; 15 boxes in one move
			if(check.value >= 10 && check.value < 15)
			{
				if(!MainGameController.Instance.player.Combo10PerMove)
				{
					MainGameController.Instance.player.Combo10PerMove = true;
					trophiesStack.Add(7);
					activeTrophy = check.trophy;
				}
			}
			else if(check.value >= 15)
			{
				if(!MainGameController.Instance.player.Combo15PerMove)
				{
					MainGameController.Instance.player.Combo15PerMove = true;
					trophiesStack.Add(8);
					activeTrophy = check.trophy;
				}
			}
			break;
		case 5:
			// Counts only in timed mode with a value of at most 30, and only once the match-three
			// board is at game over or Cheat is set; category 6 uses the same test with a limit of
			// 10.
			if(MainGameController.Instance.playWithTime && check.value <= 30)
			{
				if(match3BoardController != null && Board.theBoardState == Board.BState.GAMEOVER || Cheat)
				{
					if(!MainGameController.Instance.player.AllGadgetsActive)
					{
						MainGameController.Instance.player.AllGadgetsActive = true;
						trophiesStack.Add(9);
						activeTrophy = check.trophy;
						Cheat = false;
					}
				}
			}
			break;
		case 6:
			if(MainGameController.Instance.playWithTime && check.value <= 10)
			{
				if(match3BoardController != null && Board.theBoardState == Board.BState.GAMEOVER || Cheat)
				{
					if(!MainGameController.Instance.player.Left10s)
					{
						MainGameController.Instance.player.Left10s = true;
						trophiesStack.Add(10);
						activeTrophy = check.trophy;
						Cheat = false;
					}
				}
			}
			break;
		}
		if(trophiesStack.Count > 0 && !trophyPanel.activeSelf)
		{
			OpenTrophyDlg();
			return true;
		}
		else return false;
	}
}
