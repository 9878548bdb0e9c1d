/*
 * Drives a chapter map screen made of parallel arrays of chapter pages, chapter buttons and
 * level-button groups, all indexed by zero-based chapter. On enable it unlocks chapter buttons up
 * to MainGameController.maxChapter, enables level buttons up to maxLevel, marks the stored current
 * level as the active button and fills the chapter labels. The selected level is the
 * MapImageButton whose isActive flag is set; CheckForActiveButtons finds it and writes its chapter
 * and child index back into MainGameController.currentChapter and currentLevel. LoadSelectedLevel
 * relies on that write-back before starting the game. selectedChapter must be set before any
 * method that indexes levelbuttons with it.
 */
using UnityEngine;

public class MapController : MonoBehaviour
{
	/// <summary>
	/// Chapter pages indexed by zero-based chapter; the same index addresses mapChaptersButtons and
	/// levelbuttons.
	/// </summary>
	public GameObject[] mapChapters;
	
	public GameObject[] mapChaptersButtons;

	/// <summary>
	/// One parent object per chapter whose children are the level buttons. A child's index is the
	/// value stored in currentLevel, and story text for child i is read at index i - 1.
	/// </summary>
	public GameObject[] levelbuttons;

	public GameObject toMainMenuDlg;

	public GameObject notMaxLevelPanel;

	public GameObject noLevelSelected;
	
	public UILabel chapterLevelLabel;
	
	public UILabel chapterNameLabel;
	
	public UILabel chapterStoryLabel;

    public GameObject loadLevelButton;

    /// <summary>
    /// Zero-based, while MainGameController.currentChapter is one-based, so conversions add or
    /// subtract 1.
    /// </summary>
    private int selectedChapter;
	
	private void Start()
	{

	}
	
	/// <summary>
	/// Hides every page, level group and dialog so that the next OnEnable starts with only the
	/// current chapter visible.
	/// </summary>
	private void OnDisable()
	{
		foreach (GameObject chapter in mapChapters)
		{
			NGUITools.SetActive(chapter, false);
		}
		foreach (GameObject buttonGroup in levelbuttons)
		{
			NGUITools.SetActive(buttonGroup, false);
		}
		NGUITools.SetActive(toMainMenuDlg, false);
        NGUITools.SetActive(notMaxLevelPanel, false);
        NGUITools.SetActive(noLevelSelected, false);
	}
	
	public void OnEnable()
	{	
		// Assumes mapChaptersButtons has at least maxChapter entries; a larger maxChapter would
		// index past the array.
		MainGameController.Instance.soundController.SwitchMusicClip(0);
		
		// All chapter buttons are locked first, then the first maxChapter are unlocked again. For
		// example, with maxChapter 3, buttons 0 to 2 are enabled and the rest stay disabled.
		foreach (GameObject chapterButton in mapChaptersButtons)
		{
            chapterButton.GetComponent<UIImageButton>().isEnabled = false;
		}
		for (int i = 0; i < MainGameController.Instance.maxChapter; i++)
		{
            mapChaptersButtons[i].GetComponent<UIImageButton>().isEnabled = true;
		}

		// Must be set before DisableButtons and SetChapterDescription, because
		// CheckForActiveButtons reads levelbuttons[selectedChapter].
		selectedChapter = MainGameController.Instance.currentChapter - 1;
		DisableButtons();
		
		NGUITools.SetActive(mapChapters[MainGameController.Instance.currentChapter - 1], true);
		NGUITools.SetActive(levelbuttons[MainGameController.Instance.currentChapter - 1], true);

            // currentLevel is used directly as a child index, matching what CheckForActiveButtons
            // stores. The button is marked active first, because SelectLevel only clears the other
            // buttons and never sets this one.
            levelbuttons[MainGameController.Instance.currentChapter - 1].transform.GetChild(MainGameController.Instance.currentLevel).GetComponent<MapImageButton>().isActive = true;
            SelectLevel(levelbuttons[MainGameController.Instance.currentChapter - 1].transform.GetChild(MainGameController.Instance.currentLevel).gameObject);

		// The group was just activated and one button marked active, so SetChapterDescription
		// takes its level branch.
		SetChapterDescription();
	}
	
	public void Update()
	{
		//Debug code that adds buttons
		if(MainGameController.cheat)
		{
			if(Input.GetKeyDown(KeyCode.W))
			{
				// Forces progress to the last button: maxChapter 9 gives group index 8, and
				// maxLevel 11 gives child 11 of that group, which is then made the only active
				// button.
				MainGameController.Instance.maxLevel = 11;
				MainGameController.Instance.maxChapter = 9;
				for (int i = 0; i < MainGameController.Instance.maxChapter; i++)
				{
                    mapChaptersButtons[i].GetComponent<UIImageButton>().isEnabled = true;
				}
				DisableButtons();
				levelbuttons[MainGameController.Instance.maxChapter - 1].transform.GetChild(MainGameController.Instance.maxLevel).GetComponent<MapImageButton>().isActive = true;
				SelectLevel(levelbuttons[MainGameController.Instance.maxChapter - 1].transform.GetChild(MainGameController.Instance.maxLevel).gameObject);
			}
		}
	}
	
	/// <summary>
	/// Finds the button's child index by scanning from child 1 of the selected chapter's group,
	/// then converts it to a story index. Child 4, for example, gives level 3, so the label reads
	/// "chapter - 4" and the story comes from index 3. If the button is not found, level stays 0
	/// and the first story is shown. Disabled buttons leave the labels unchanged.
	/// </summary>
	private void SetLevelDescription(GameObject button)
	{ 
		if(button.GetComponent<MapImageButton>().isEnabled)
		{
			int level = 0;
			for(int i = 1; i < levelbuttons[selectedChapter].transform.childCount;++i)
			{
				if(button == levelbuttons[selectedChapter].transform.GetChild(i).gameObject)
				{
					level = i-1;
					break;
				}
			}
			chapterLevelLabel.text = Texts.Level + " " + (selectedChapter+1) + " - " + ( level+ 1);	
			switch(selectedChapter)
			{
				case 0:
					// Each case compares the text first and assigns only when it differs.
					if(chapterStoryLabel.text != Texts.Chapter1LevelStories[level])
						chapterStoryLabel.text = Texts.Chapter1LevelStories[level];
					break;
				case 1:
					if(chapterStoryLabel.text != Texts.Chapter2LevelStories[level])
						chapterStoryLabel.text = Texts.Chapter2LevelStories[level];
					break;
				case 2:
					if(chapterStoryLabel.text != Texts.Chapter3LevelStories[level])
						chapterStoryLabel.text = Texts.Chapter3LevelStories[level];
					break;
				case 3:
					if(chapterStoryLabel.text != Texts.Chapter4LevelStories[level])
						chapterStoryLabel.text = Texts.Chapter4LevelStories[level];
					break;
				case 4:
					if(chapterStoryLabel.text != Texts.Chapter5LevelStories[level])
						chapterStoryLabel.text = Texts.Chapter5LevelStories[level];
					break;
				case 5:
					if(chapterStoryLabel.text != Texts.Chapter6LevelStories[level])
						chapterStoryLabel.text = Texts.Chapter6LevelStories[level];
					break;
				case 6:
					if(chapterStoryLabel.text != Texts.Chapter7LevelStories[level])
						chapterStoryLabel.text = Texts.Chapter7LevelStories[level];
					break;
				case 7:
					if(chapterStoryLabel.text != Texts.Chapter8LevelStories[level])
						chapterStoryLabel.text = Texts.Chapter8LevelStories[level];
					break;
				case 8:
					if(chapterStoryLabel.text != Texts.Chapter9LevelStories[level])
						chapterStoryLabel.text = Texts.Chapter9LevelStories[level];
					break;
			}
        }
	}
	
	/// <summary>
	/// Shows level text when the selected chapter has an active button, otherwise the chapter's
	/// general name and story. Its CheckForActiveButtons call also updates currentChapter and
	/// currentLevel.
	/// </summary>
	private void SetChapterDescription()
    {
        if (CheckForActiveButtons())
        {
            // currentLevel was just set to the active button's child index. Child 3, for example,
            // gives level 2, so the label reads "chapter - 3" and the story comes from index 2.
            int level = MainGameController.Instance.currentLevel - 1;
            chapterLevelLabel.text = Texts.Level + " " + (selectedChapter + 1) + " - " + (level + 1);
            switch (selectedChapter)
            {
                case 0:
                    if (chapterNameLabel.text != Texts.Chapter1Name)
                        chapterNameLabel.text = Texts.Chapter1Name;
                    if (chapterStoryLabel.text != Texts.Chapter1LevelStories[level])
                        chapterStoryLabel.text = Texts.Chapter1LevelStories[level];
                    break;
                case 1:
                    if (chapterNameLabel.text != Texts.Chapter2Name)
                        chapterNameLabel.text = Texts.Chapter2Name;
                    if (chapterStoryLabel.text != Texts.Chapter2LevelStories[level])
                        chapterStoryLabel.text = Texts.Chapter2LevelStories[level];
                    break;
                case 2:
                    if (chapterNameLabel.text != Texts.Chapter3Name)
                        chapterNameLabel.text = Texts.Chapter3Name;
                    if (chapterStoryLabel.text != Texts.Chapter3LevelStories[level])
                        chapterStoryLabel.text = Texts.Chapter3LevelStories[level];
                    break;
                case 3:
                    if (chapterNameLabel.text != Texts.Chapter4Name)
                        chapterNameLabel.text = Texts.Chapter4Name;
                    if (chapterStoryLabel.text != Texts.Chapter4LevelStories[level])
                        chapterStoryLabel.text = Texts.Chapter4LevelStories[level];
                    break;
                case 4:
                    if (chapterNameLabel.text != Texts.Chapter5Name)
                        chapterNameLabel.text = Texts.Chapter5Name;
                    if (chapterStoryLabel.text != Texts.Chapter5LevelStories[level])
                        chapterStoryLabel.text = Texts.Chapter5LevelStories[level];
                    break;
                case 5:
                    if (chapterNameLabel.text != Texts.Chapter6Name)
                        chapterNameLabel.text = Texts.Chapter6Name;
                    if (chapterStoryLabel.text != Texts.Chapter6LevelStories[level])
                        chapterStoryLabel.text = Texts.Chapter6LevelStories[level];
                    break;
                case 6:
                    if (chapterNameLabel.text != Texts.Chapter7Name)
                        chapterNameLabel.text = Texts.Chapter7Name;
                    if (chapterStoryLabel.text != Texts.Chapter7LevelStories[level])
                        chapterStoryLabel.text = Texts.Chapter7LevelStories[level];
                    break;
                case 7:
                    if (chapterNameLabel.text != Texts.Chapter8Name)
                        chapterNameLabel.text = Texts.Chapter8Name;
                    if (chapterStoryLabel.text != Texts.Chapter8LevelStories[level])
                        chapterStoryLabel.text = Texts.Chapter8LevelStories[level];
                    break;
                case 8:
                    if (chapterNameLabel.text != Texts.Chapter9Name)
                        chapterNameLabel.text = Texts.Chapter9Name;
                    if (chapterStoryLabel.text != Texts.Chapter9LevelStories[level])
                        chapterStoryLabel.text = Texts.Chapter9LevelStories[level];
                    break;
            }
        }
        else
        {
            // No level is selected, so the label shows only the one-based chapter number.
            chapterLevelLabel.text = Texts.Chapter + " " + (selectedChapter + 1);
            switch (selectedChapter)
            {
                case 0:
                    chapterNameLabel.text = Texts.Chapter1Name;
                    chapterStoryLabel.text = Texts.Chapter1Story;
                    break;
                case 1:
                    chapterNameLabel.text = Texts.Chapter2Name;
                    chapterStoryLabel.text = Texts.Chapter2Story;
                    break;
                case 2:
                    chapterNameLabel.text = Texts.Chapter3Name;
                    chapterStoryLabel.text = Texts.Chapter3Story;
                    break;
                case 3:
                    chapterNameLabel.text = Texts.Chapter4Name;
                    chapterStoryLabel.text = Texts.Chapter4Story;
                    break;
                case 4:
                    chapterNameLabel.text = Texts.Chapter5Name;
                    chapterStoryLabel.text = Texts.Chapter5Story;
                    break;
                case 5:
                    chapterNameLabel.text = Texts.Chapter6Name;
                    chapterStoryLabel.text = Texts.Chapter6Story;
                    break;
                case 6:
                    chapterNameLabel.text = Texts.Chapter7Name;
                    chapterStoryLabel.text = Texts.Chapter7Story;
                    break;
                case 7:
                    chapterNameLabel.text = Texts.Chapter8Name;
                    chapterStoryLabel.text = Texts.Chapter8Story;
                    break;
                case 8:
                    chapterNameLabel.text = Texts.Chapter9Name;
                    chapterStoryLabel.text = Texts.Chapter9Story;
                    break;
            }
        }
	}
	
	/// <summary>
	/// Takes the chapter number from the text of the button's second child, parsed as an integer.
	/// Non-numeric text makes Convert.ToInt32 throw. Clicking the chapter already shown does
	/// nothing.
	/// </summary>
	public void SwitchChapter(GameObject chapterButton)
	{
		int chapter = System.Convert.ToInt32(chapterButton.transform.GetChild(1).GetComponent<UILabel>().text) - 1;
		if(!mapChapters[chapter].activeSelf)
		{
			NGUITools.SetActive(mapChapters[chapter] , true);
			NGUITools.SetActive(levelbuttons[chapter], true);
			selectedChapter = chapter;
			// The description is built before DeactivateButtons runs, so any active button left in
			// this chapter still decides which text is shown.
			SetChapterDescription();
			// The new page is shown at once and the old pages are hidden a moment later by the
			// coroutine. The DeactivateButtons call after it clears every selection, so the last
			// CheckForActiveButtons finds nothing and writes no state.
			StartCoroutine(DisablePages(chapter));
			DeactivateButtons();
			CheckForActiveButtons();
		}
	}

	/// <summary>
	/// Works in two passes. First every MapImageButton in the unlocked chapters is enabled; then,
	/// in the last unlocked chapter only, buttons with a child index above maxLevel are disabled.
	/// With maxChapter 3 and maxLevel 4, chapters 0 and 1 stay fully enabled, children 0 to 4 of
	/// chapter 2 stay enabled, and children 5 and up are disabled.
	/// </summary>
	public void DisableButtons()
	{
		for(int chapter = 0;chapter < MainGameController.Instance.maxChapter;++chapter)
		{
			for(int button = 0;button < levelbuttons[chapter].transform.childCount;++button)
			{
				// Children without a MapImageButton are skipped in both passes.
				if(levelbuttons[chapter].transform.GetChild(button).GetComponent<MapImageButton>() != null)
				{
					MapImageButton mapButton = levelbuttons[chapter].transform.GetChild(button).GetComponent<MapImageButton>();
					mapButton.isEnabled = true;
				}
			}
		}
		
		for(int chapter = 0;chapter < MainGameController.Instance.maxChapter;++chapter)
		{
			for(int button = 0;button < levelbuttons[chapter].transform.childCount;++button)
			{
				if(levelbuttons[chapter].transform.GetChild(button).GetComponent<MapImageButton>() != null)
				{
					if(chapter == MainGameController.Instance.maxChapter - 1)
					{
						if(button > MainGameController.Instance.maxLevel)
						{
							MapImageButton mapButton = levelbuttons[chapter].transform.GetChild(button).GetComponent<MapImageButton>();
							mapButton.isEnabled = false;
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Keeps the given button's isActive unchanged and clears every other button, so it stays the
	/// only selection if it was already active.
	/// </summary>
	public void SelectLevel(GameObject button)
	{
		DeactivateButtons(button);
	}
	
	/// <summary>
	/// Clears isActive on all level buttons in unlocked chapters except the one passed in. With the
	/// default null, every button is cleared.
	/// </summary>
	public void DeactivateButtons(GameObject button = null)
	{
		for(int chapter = 0;chapter < MainGameController.Instance.maxChapter;++chapter)
		{
			for(int i = 0;i < levelbuttons[chapter].transform.childCount;++i)
			{
				if(levelbuttons[chapter].transform.GetChild(i).gameObject == button)
				{
					continue;
				}
				if(levelbuttons[chapter].transform.GetChild(i).GetComponent<MapImageButton>() != null)
				{
					MapImageButton mapButton = levelbuttons[chapter].transform.GetChild(i).GetComponent<MapImageButton>();
					mapButton.isActive = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Returns true for the first active MapImageButton in the selected chapter's group and, as a
	/// side effect, stores its child index and one-based chapter in MainGameController. Returns
	/// false without writing anything if the group object is inactive or no button is active.
	/// </summary>
	public bool CheckForActiveButtons()
	{
        for (int i = 0; i < levelbuttons[selectedChapter].transform.childCount; ++i)
        {
            if (levelbuttons[selectedChapter].activeSelf)
            {
                if (levelbuttons[selectedChapter].transform.GetChild(i).GetComponent<MapImageButton>() != null)
                {
                    MapImageButton mapButton = levelbuttons[selectedChapter].transform.GetChild(i).GetComponent<MapImageButton>();
                    if (mapButton.isActive)
                    {
                        MainGameController.Instance.currentLevel = i;
                        MainGameController.Instance.currentChapter = selectedChapter + 1;

                        return true;
                    }
                }
            }
        }
         return false;
	}
	
	public void LoadSelectedLevel()
	{
		if(CheckForActiveButtons())
		{
            // True unless the selection is both the last unlocked chapter and the highest unlocked
            // level. With maxChapter 3 and maxLevel 4, choosing chapter 3 child 2 gives 3 > 3
            // false and 4 > 2 true. In timed play, that case opens notMaxLevelPanel instead of
            // loading.
            if (MainGameController.Instance.maxChapter > MainGameController.Instance.currentChapter || MainGameController.Instance.maxLevel > MainGameController.Instance.currentLevel)
			{
			    if(MainGameController.Instance.playWithTime)
			    {
					ActivatePanel(notMaxLevelPanel, true);
			    }
			    else
			    {
			    	LoadLevel();
			    }
			}
			else
			{
				LoadLevel();
			}	
		}
		else
		{
			ActivatePanel(noLevelSelected, true);
		}
	}
	
	private void LoadLevel()
    {
        MainGameController.Instance.LoadGame();
	}
	
	/// <summary>
	/// Hides the parent of the clicked object, so the object passed in must be a direct child of
	/// the dialog panel.
	/// </summary>
	public void CloseDlg(GameObject g)
	{
        ActivatePanel(g.transform.parent.gameObject, false);
	}
	
	public void LoadMainMenu()
	{
        MainGameController.Instance.LoadMainMenu();
	}
	
	public void OpenGoToMainMenuDlg()
	{
        ActivatePanel(toMainMenuDlg, true);
	}
	
	public void ActivatePanel(GameObject panel, bool show)
	{
		// Every call creates a new scene object named "PanelActivation" and hands the show or hide
		// request to its PanelActivation component.
		PanelActivation activePanel = new GameObject("PanelActivation").AddComponent<PanelActivation>();
		activePanel.ActivatePanel(panel, show);
	}
	
	/// <summary>
	/// Zeroes all eight bonus counts, passes them to a new UserProfiles through SetBonusesData, and
	/// resets the score. The level is loaded only after the dialog is hidden.
	/// </summary>
	public void DestroyPlayerData()
	{
		MainGameController.Instance.bonuses.Axe = 0;
		MainGameController.Instance.bonuses.Time = 0;
		MainGameController.Instance.bonuses.Brush = 0;
		MainGameController.Instance.bonuses.TNT = 0;
		MainGameController.Instance.bonuses.Rocket = 0;
		MainGameController.Instance.bonuses.Bomb = 0;
		MainGameController.Instance.bonuses.Shuffle = 0;
		MainGameController.Instance.bonuses.Metheor = 0;
		
		UserProfiles profile = new UserProfiles();
		profile.SetBonusesData(MainGameController.Instance.bonuses);
        MainGameController.Instance.score = 0;
		//save player data
        MainGameController.Instance.SetData();
        //load level
        ActivatePanel(notMaxLevelPanel, false);
        LoadLevel();
	}
	
	/// <summary>
	/// Clears every level selection and closes the dialog without loading, so the player must
	/// choose a level again.
	/// </summary>
	public void DontDestroyPlayerData()
	{
		DeactivateButtons();
		ActivatePanel(notMaxLevelPanel, false);
	}

	
	/// <summary>
	/// Waits 0.01 seconds, then hides every page and level group other than the given chapter. Only
	/// indices below maxChapter are checked, so pages beyond it keep their current state.
	/// </summary>
	private System.Collections.IEnumerator DisablePages(int chapter)
	{
		yield return new WaitForSeconds(0.01f);

		for(int i = 0;i < MainGameController.Instance.maxChapter;++i)
		{
			if(mapChapters[i].activeSelf && i != chapter)
			{
				NGUITools.SetActive(mapChapters[i], false);
				NGUITools.SetActive(levelbuttons[i], false);
			}
		}
	}
}
