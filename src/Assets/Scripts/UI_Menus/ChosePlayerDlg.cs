/*
 * Drives a player-selection panel: it rebuilds a list of name buttons from the stored profiles,
 * lets the user add, delete or pick the active player, and shows or hides panels through the
 * MainMenuController found in the scene. Enabling the panel schedules UpdateList, which clears the
 * holder and has LoadPlayersList instantiate one button per stored name. Each button's
 * PlayerListItem keeps its own isSelected flag, and SaveChanges and DeleteSelected act on the
 * first flagged child's label text.
 */
using System.Collections.Generic;
using UnityEngine;


public class ChosePlayerDlg : MonoBehaviour {
    public GameObject m_CreateNewPlayerPanel;
    public GameObject m_DeletePlayerDlg;
    public UIInput m_NameEdit;

    public Transform playerListItemsHolder;
    public UIButton playerButtonPref;
    public MainMenuController mmControl;
    public GameObject inputErrorPanel;
    public UILabel inputErrorLabel;
    public UIImageButton deleteButton;
    private UserProfiles m_UserProfile;
    private int listItemsCount;
    
    public void OnEnable()
    {
        m_UserProfile = new UserProfiles ();
        listItemsCount = UserProfiles.GetPlayersList ().Count;
        // The refresh runs 0.1 seconds later rather than here, so the list is built one short
        // delay after the panel is enabled.
        Invoke ("UpdateList",0.1f);
    }
    public  void UpdateList()
    {
        // Destroy takes effect at the end of the frame, so childCount does not change during this
        // loop and every index stays valid.
        for(int i = 0;i<playerListItemsHolder.childCount;i++)
        {
            GameObject.Destroy(playerListItemsHolder.GetChild(i).gameObject);
        }
        LoadPlayersList();
       listItemsCount = UserProfiles.GetPlayersList().Count;

    }
	public void CloseDlg () {

        // With no profiles at all, closing opens the create-player panel instead of hiding this
        // one.
        if (m_UserProfile.IsEmpty())
            OpenCreateNewPlayer();
        else
            GameObject.Find("MainMenuController").GetComponent<MainMenuController>().ActivatePanel(this.gameObject, false);
	}
    public void OpenCreateNewPlayer()
    {
        GameObject.Find("MainMenuController").GetComponent<MainMenuController>().ActivatePanel(m_CreateNewPlayerPanel, true);
        m_NameEdit.selected = true;
    }
    public void OpenDeletePlayerDlg()
    {
        if(playerListItemsHolder.childCount > 0)
		GameObject.Find("MainMenuController").GetComponent<MainMenuController>().ActivatePanel(m_DeletePlayerDlg, true);
    }
    public void AddNewPlayer()
    {
        m_UserProfile = new UserProfiles ();
        // A name is accepted only if it is non-empty, is neither the prompt nor the error text
        // shown in the edit box, and CheckForDoubles returns true; a false result is treated below
        // as the name being taken.
        if(m_NameEdit.text.Length>0 && m_NameEdit.text != Texts.EnterName && m_NameEdit.text != Texts.ThisNameIsAlreadyTaken 
            && m_UserProfile.CheckForDoubles(m_NameEdit.text))
        {
            m_UserProfile.AddNewUser(m_NameEdit.text);
            CloseNewPlayerPanel();
            UpdateList(); 
            return;
        }
        if(!m_UserProfile.CheckForDoubles(m_NameEdit.text))
        {
            GameObject.Find("MainMenuController").GetComponent<MainMenuController>().ActivatePanel(inputErrorPanel, true);
            inputErrorLabel.text = Texts.ThisNameIsAlreadyTaken;
            
            
        }
        // Both error checks can match, and the label then shows IncorectName because it is written
        // last.
        if(m_NameEdit.text.Length == 0 || m_NameEdit.text == Texts.EnterName)
        {
            GameObject.Find("MainMenuController").GetComponent<MainMenuController>().ActivatePanel(inputErrorPanel, true);
            inputErrorLabel.text = Texts.IncorectName;
            
            
        }
        m_NameEdit.text = Texts.EnterName;
       
    }
    public void CloseNewPlayerPanel()
    {
        GameObject.Find("MainMenuController").GetComponent<MainMenuController>().ActivatePanel(m_CreateNewPlayerPanel, false);
        m_NameEdit.text = Texts.EnterName;
    }
    public  void LoadPlayersList()
    {
        // Items go from y = 220 downward in steps of 60, so three names land at 220, 160 and 100
        // in the holder's local space.
        int positionY = 220;
        bool activateFirst = true;
        PlayerData selectedPlayer = UserProfiles.GetActivePlayerData ();
        List<string> playersList = UserProfiles.GetPlayersList ();
        foreach (string s in playersList) {
          
            UIButton currentItem = Instantiate (playerButtonPref, Vector2.zero, Quaternion.identity) as UIButton;
            currentItem.transform.parent = playerListItemsHolder;
            currentItem.transform.localScale = new Vector3 (1, 1, 1);
            currentItem.transform.localPosition = new Vector3 (0, positionY, 0);
            currentItem.GetComponentInChildren<UILabel> ().text = s;
            // The stored active player is highlighted; when none is stored, the first name is
            // highlighted and saved as the active player.
            if (selectedPlayer != null && selectedPlayer.name == s) {
                currentItem.GetComponent<PlayerListItem> ().ActivateBackGround ();  
            }else if(selectedPlayer == null && activateFirst)
            {
                currentItem.GetComponent<PlayerListItem> ().ActivateBackGround (); 
                m_UserProfile.SetActivePlayer(s);
                activateFirst = false;
            }
            positionY -= 60;
        }
        deleteButton.isEnabled = playersList.Count == 0 ? false : true;
    }
    public void SaveChanges()
    {
        UserProfiles up = new UserProfiles ();
        for (int i=0; i<playerListItemsHolder.childCount; i++) {
            // Only the first selected item counts: its name becomes the active player, the
            // settings data is stored and the greeting refreshed before closing.
            if(playerListItemsHolder.GetChild (i).GetComponent<PlayerListItem>().isSelected)
            {
                up.SetActivePlayer(playerListItemsHolder.GetChild (i).GetComponent<PlayerListItem>().playersNameLabel.text);
                m_UserProfile.SetSettingsData(MainGameController.Instance.sData);
                mmControl.UpdateHelloLable();
                CloseDlg();
                return;
            }
        }
        CloseDlg ();
    }
    public void DeleteSelected()
    {
        for (int i=0; i<playerListItemsHolder.childCount; i++) {
            if(playerListItemsHolder.GetChild (i).GetComponent<PlayerListItem>().isSelected)
            {
                // The profile is removed by the name shown on the button, then the list is rebuilt
                // and the delete dialog hidden.
                UserProfiles.DeletePlayer(playerListItemsHolder.GetChild (i).GetComponent<PlayerListItem>().playersNameLabel.text);
                GameObject.Destroy(playerListItemsHolder.GetChild (i).gameObject);
                UpdateList();
                GameObject.Find("MainMenuController").GetComponent<MainMenuController>().ActivatePanel(m_DeletePlayerDlg, false);
                return;
            }
        }
    }
}
