/*
 * Runs one puzzle-board session: on enable it loads the board prefab for the current puzzle level,
 * registers itself as that board's controller and schedules an intro notification and music, and
 * on disable it tears the board and dialogs down. Dialogs are shown and hidden through
 * ActivatePanel, which records a single current panel that Update fades each frame. Notifications
 * are spelled out letter by letter by a chained coroutine, and a completion message then advances
 * the level. Queued trophies are shown one dialog at a time until the queue empties and the trophy
 * room loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class PuzzleController : MonoBehaviour
{
	public GameObject trophyPanel;
	
	public GameObject pausePanel;
	
	public GameObject optionsPanel;
	
	public GameObject quitPanel;
	
	public GameObject focusPausePanel;
	
	public Transform notificationPanel;
	
	public UILabel levelLabel;
	
	public UIImageButton menuButton;
	
	public GameObject notifivationLetter;
	
	public List<int> trophiesStack = new List<int>();
	
	public List<int> TrophyRoomStack = new List<int>();
	
	private bool notificationIsActive;
    
    private int level;
	
	private SettingsData sData;
	
	private UserProfiles userProfile;
	
	private GameObject currentPanel;
	
	private bool currentPanelState;
	
	private bool fading;
	
	private string notificatioText;
	
	private int activeTrophy;

    [SerializeField]
    private PuzzleBoard m_PuzzleBoard;

    /// <summary>
    /// The setter destroys the previous board's GameObject before storing the new one, so reloading
    /// in OnEnable does not keep the old board alive.
    /// </summary>
    public PuzzleBoard puzzleBoard { get { return m_PuzzleBoard; } 
		set
		{
			if(m_PuzzleBoard != null)
				Destroy(m_PuzzleBoard.gameObject);
			m_PuzzleBoard = value;
		}
      }

    /// <summary>
    /// A finished board is put back to PLAYING before undoing, so the board state matches the
    /// reverted position.
    /// </summary>
    private  void UndoMove()
    {
        if (PuzzleBoard.theBoardState == PuzzleBoard.BState.GAMEOVER)
        {
            PuzzleBoard.theBoardState = PuzzleBoard.BState.PLAYING;
        }
        puzzleBoard.UndoMove();
    }

	private  void ResetBoard()
	{
		if (PuzzleBoard.theBoardState == PuzzleBoard.BState.GAMEOVER)
		{
			PuzzleBoard.theBoardState = PuzzleBoard.BState.PLAYING;
		}
		puzzleBoard.ResetBoard();	
	}
	
	private bool endLevel;

	private void OnDisable()
	{
		if(puzzleBoard != null)
		{
			Destroy(puzzleBoard.gameObject);
			// The position map is static on PuzzleBoard and outlives the destroyed instance, so it
			// is cleared here.
			PuzzleBoard.boardItemsMapPosition = null;
		}
		// Destroy is deferred to the end of the frame, so enumerating the children while
		// destroying them does not skip any.
		if(notificationPanel.childCount > 0)
		{
			foreach(Transform t in notificationPanel)
			{
				Destroy(t.gameObject);
			}
		}
		NGUITools.SetActive(trophyPanel, false);
		NGUITools.SetActive(pausePanel, false);
		NGUITools.SetActive(optionsPanel, false);
		NGUITools.SetActive(quitPanel, false);
		menuButton.isEnabled = true;
	}
	
	private void OnApplicationFocus(bool focusStatus)
	{
		NGUITools.SetActive(focusPausePanel, !focusStatus);
		// Losing focus shows the focus pause panel and passes false to both Play and HideJewels;
		// regaining focus passes true.
		if(puzzleBoard != null)
		{
		Play(focusStatus);
		puzzleBoard.HideJewels(focusStatus);
		}	
	}
	
	private void OnEnable()
	{
		endLevel = false;
		notificationIsActive = false;
        level = MainGameController.Instance.currentLevel - 1;
		MainGameController.Instance.soundController.PlayEffect(33, false);
		MainGameController.Instance.soundController.StopMusic();
        // The prefab path comes from puzzleLevel, e.g. puzzleLevel 7 loads
        // "Prefabs/PuzzlesBoards/Puzzle (7)".
        GameObject puzzle  = Instantiate(Resources.Load("Prefabs/PuzzlesBoards/Puzzle ("+MainGameController.Instance.puzzleLevel+")"), Vector2.zero, Quaternion.identity) as GameObject;
		puzzleBoard = puzzle.GetComponent<PuzzleBoard>();
		puzzleBoard.puzzleController = this;
        levelLabel.text = MainGameController.Instance.puzzleLevel.ToString();
		// The level title appears after 0.5 s and the music clip switches after 5 s.
		Invoke("ShowStarNotification", 0.5f);
		Invoke("PlayMusic", 5.0f);
		userProfile = new UserProfiles();
		sData = userProfile.GetSettingsData();
	}
	
	private void PlayMusic()
	{
		MainGameController.Instance.soundController.SwitchMusicClip(1);
	}
	
	private void ShowStarNotification()
	{
		ShowNotification(Texts.Level + " " + MainGameController.Instance.puzzleLevel);
	}
	
	/// <summary>
	/// Takes trophies first-in first-out: the front entry is shown, copied to TrophyRoomStack and
	/// removed. The queue must not be empty, or indexing [0] throws.
	/// </summary>
	public void OpenTrophyDlg()
	{
		puzzleBoard.isActive = false;
		TrophyPanel trophy = trophyPanel.GetComponent<TrophyPanel>();
		
		trophy.ActivateTrophy(trophiesStack[0]);
		TrophyRoomStack.Add(trophiesStack[0]);
		trophiesStack.RemoveAt(0);
		
		ActivatePanel(trophyPanel, true);
		//play sound
		MainGameController.Instance.soundController.PlayEffect(35, false);
	}
	
	/// <summary>
	/// Each close shows the next queued trophy. With two queued, open shows the first, a close
	/// shows the second, and the next close loads the trophy room.
	/// </summary>
	public void CloseTrophyDlg()
	{
		trophyPanel.GetComponent<TrophyPanel>().DeactivateTrophy();
		ActivatePanel(trophyPanel, false);
		if(trophiesStack.Count == 0)
		{
			MainGameController.Instance.LoadTrophyRoom();
		}
		else
		{
			OpenTrophyDlg();
		}
		
	}
	
	/// <summary>
	/// If the board had ended, the level-complete message is replayed so the notification coroutine
	/// can advance the level.
	/// </summary>
	public void ContinueAfterTrophyScene()
	{
		puzzleBoard.isActive = true;
		activeTrophy = -1;
		if(PuzzleBoard.theBoardState == PuzzleBoard.BState.GAMEOVER)
		{
			ShowNotification(Texts.LevelComplete);
		}
		
		TrophyRoomStack.Clear();
		UserProfiles.SetTrophyData();
	}
	
	/// <summary>
	/// Only a PuzzleLevel check at value 50 or more on a finished board queues trophy 10, and the
	/// player flag is set first so it is awarded once. Returns true only when this call opened the
	/// trophy dialog.
	/// </summary>
	public bool TrophyChecker(TrophyCheck check)
	{
		if(check.trophy == (int)TrophyCheckerId.PuzzleLevel)
		{
			if(check.value >= 50 && PuzzleBoard.theBoardState == PuzzleBoard.BState.GAMEOVER && !MainGameController.Instance.player.Left10s)
			{
				MainGameController.Instance.player.Left10s = true;
				trophiesStack.Add(10);
				activeTrophy = check.trophy;
			}
		}
		
		if(trophiesStack.Count > 0 && !trophyPanel.activeSelf)
		{
			OpenTrophyDlg();
			return true;
		}
		return false;
	}
	
	private void Update()
	{
		// Escape toggles pause only while the menu button is enabled, which StartNotification
		// turns off for level complete.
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
		
		if(MainGameController.cheat)
		{
			if(!MainGameController.Instance.TrophyScene.activeSelf)
			{
				if(Input.GetKeyDown(KeyCode.Q))
				{
					// endLevel limits the cheat to one completion per enable.
					if(!endLevel)
					{
						ShowNotification(Texts.LevelComplete);
						endLevel = true;
						puzzleBoard.isActive = false;
					}
				}
			}
		}
		
		
		// MoveTowards at 4 per second takes a panel from 0 to 1 in 0.25 s, and child UIPanels copy
		// the parent's alpha.
		if(fading)
		{
			if(currentPanelState)//открыть панельку
			{
				currentPanel.GetComponent<UIPanel>().alpha = Mathf.MoveTowards(currentPanel.GetComponent<UIPanel>().alpha , 1.0f, Time.deltaTime* 4.0f);
				//fade Panels
				foreach(Transform panel in currentPanel.transform)
				{
					if(panel.GetComponent<UIPanel>() != null)
					{
						panel.GetComponent<UIPanel>().alpha = currentPanel.GetComponent<UIPanel>().alpha;
					}
				}
			}
			else//закрыть панельку
			{
				currentPanel.GetComponent<UIPanel>().alpha = Mathf.MoveTowards(currentPanel.GetComponent<UIPanel>().alpha , 0, Time.deltaTime * 4.0f);
				foreach(Transform panel in currentPanel.transform)
				{
					if(panel.GetComponent<UIPanel>() != null)
					{
						panel.GetComponent<UIPanel>().alpha = currentPanel.GetComponent<UIPanel>().alpha;
					}
				}
				// MoveTowards lands exactly on its target, so this equality does fire, and a
				// hidden panel is deactivated only once fully faded.
				if(currentPanel.GetComponent<UIPanel>().alpha == 0)
				{
					NGUITools.SetActive(currentPanel, currentPanelState);
				}
			}
		}
	}
	
	/// <summary>
	/// Each call reveals one letter, waits 0.05 s, then starts a new coroutine for the next index.
	/// The level-complete effects are checked only at index 0.
	/// </summary>
	private IEnumerator StartNotification(GameObject[] letters, int index = 0)
	{
		if(notificatioText == Texts.LevelComplete && index == 0)
		{
			menuButton.isEnabled = false;
			MainGameController.Instance.soundController.PlayEffect(37, false);
			puzzleBoard.isActive = false;
		}
		else if(notificatioText == Texts.YouLose)
		{
			MainGameController.Instance.soundController.PlayEffect(21, false);
		}
		letters[index].SetActive(true);
		yield return new WaitForSeconds(0.05f);
		index++;
		// An eight-letter text chains eight calls, about 0.4 s of reveal, before the 3 s hold.
		if(index < notificatioText.Length)
		{
			StartCoroutine(StartNotification(letters, index));
		}
		else
		{
			// The busy flag clears as soon as the last letter shows, before the hold, so another
			// notification can start during it. Letters stay under notificationPanel until
			// OnDisable destroys them.
			notificationIsActive = false;
			yield return new WaitForSeconds(3.0f);
			if(notificatioText != Texts.LevelComplete && notificatioText != Texts.YouHaveFoundYourLostTreasures)
			{
				puzzleBoard.isActive = true;
			}
			else if(notificatioText == Texts.LevelComplete || notificatioText == Texts.YouHaveFoundYourLostTreasures)
			{
					MainGameController.Instance.puzzleLevel++;

                    // Completing level 50 makes it 51, which wraps to 1 and returns to the main
                    // menu; other levels save and reload the puzzle screen.
                    if (MainGameController.Instance.puzzleLevel > 50)
                    {
                        MainGameController.Instance.puzzleLevel = 1;
                        MainGameController.Instance.SetData();
                        MainGameController.Instance.LoadMainMenu();
                    }
                    else
                    {
                        MainGameController.Instance.SetData();
                        MainGameController.Instance.LoadPuzzleScreen();
                    }
					
			}
		}
	}
	
	public void ShowNotification(string message)
	{
		// A message arriving while another is active is dropped, not queued.
		if(!notificationIsActive)
		{
			notificationIsActive = true;
			notificatioText = message;
			GameObject[] letters = new GameObject[message.Length];
			float length = 0;
			for(int i = 0 ; i <message.Length; ++i)
			{
				GameObject letter  = Instantiate(notifivationLetter, Vector3.zero, Quaternion.identity) as GameObject;
				letter.transform.parent = notificationPanel;
				letter.transform.localScale = new Vector2(1.0f, 1.0f);
				letter.transform.localPosition = Vector3.zero;
				letter.transform.GetChild(0).GetComponent<UILabel>().text = notificatioText[i].ToString();
				letter.transform.localPosition =  new Vector3( length , 0, 0);
				float width = letter.transform.GetChild(0).GetComponent<UILabel>().relativeSize.x * 128;
				// The last letter's width is not added, so length runs from the first letter's
				// origin to the last one's. Three letters 20 wide sit at 0, 20 and 40, giving
				// length 40 and a panel offset of -20 that centres them.
				length += i == message.Length - 1 ? 0 : width ;				
				letters[i] = letter;
				letter.SetActive(false);
			}
			notificationPanel.localPosition = new Vector3(-length/2,notificationPanel.localPosition.y,notificationPanel.localPosition.z);
			StartCoroutine(StartNotification(letters, 0));
		}
	}
	
	/// <summary>
	/// Showing sets alpha 0 and activates at once so Update fades it in; hiding keeps the panel
	/// active until its alpha reaches 0. Only one panel is tracked, so a second call mid-fade
	/// leaves the first at its current alpha.
	/// </summary>
	public void ActivatePanel(GameObject panel, bool show)
	{
		if(show)
		{
			panel.GetComponent<UIPanel>().alpha = 0;
			NGUITools.SetActive(panel,show);
		}
		currentPanel = panel;
		currentPanelState = show;
		fading = true;
	}
	
	public void Play(bool activate)
	{
		puzzleBoard.isActive = activate;
	}
	
	//PauseDlg
	
	public void OpenPauseDlg()
	{
		// Pause opens only while the board accepts input, not during trophy dialogs or completion.
		if(puzzleBoard.isActive)
		{
			Play(false);
			ActivatePanel(pausePanel, true);
		}
	}
	
	public void OpenOptionsDlg()
	{
		ActivatePanel(optionsPanel, true);
	}
	
	public void CloseOptionsDlg()
	{
		// Settings are saved before the options panel fades out.
		optionsPanel.GetComponent<SettingsDlg>().SetSettingsData();
		ActivatePanel(optionsPanel, false);
	}
	
	/// <summary>
	/// Closes the innermost layer first: options, then quit, and only then the pause panel, which
	/// also resumes play.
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
        MainGameController.Instance.LoadMainMenu();
	}
}
