/*
 * Drives the settings panel: on enable it copies the shared MainGameController.Instance.sData into
 * the checkboxes and volume sliders, and on close it builds a new SettingsData from those
 * controls, saves it through UserProfiles and installs it as the shared instance. The fullscreen
 * and cursor toggles act at once when changed, and the fullscreen checkbox mirrors
 * Screen.fullScreen rather than stored data.
 */
using UnityEngine;

public class SettingsDlg : MonoBehaviour
{
    public Texture2D m_CursorTexture;
    public GameObject m_CreatorsMenu;
    public UICheckbox m_ChBox_ShowHint;
    public UICheckbox m_ChBox_FullScreen;
    public UICheckbox m_ChBox_NiceCursor;
    public ThumbSlider m_MusicThumb;
    public ThumbSlider m_SoundThumb;
    public ThumbSlider m_AmbientThumb;

    SettingsData sData;

    // Use this for initialization
    public void OnEnable()
    {
        SetSettings();
    }

    void SetSettings()
    {
        UserProfiles up = new UserProfiles();
        sData = MainGameController.Instance.sData;

        m_ChBox_ShowHint.isChecked = sData.ShowHints;
        m_ChBox_FullScreen.isChecked = Screen.fullScreen;
        m_ChBox_NiceCursor.isChecked = sData.NiceCursor;

        // Each volume is pushed both to the thumb and to the UISlider on the thumb's parent, so
        // the two show the same value.
        m_MusicThumb.OnSliderChange(sData.MusicVolume);
        m_MusicThumb.transform.parent.GetComponent<UISlider>().sliderValue = sData.MusicVolume;
        m_SoundThumb.OnSliderChange(sData.SoundVolume);
        m_SoundThumb.transform.parent.GetComponent<UISlider>().sliderValue = sData.SoundVolume;
        m_AmbientThumb.OnSliderChange(sData.NatiralSoundVolume);
        m_AmbientThumb.transform.parent.GetComponent<UISlider>().sliderValue = sData.NatiralSoundVolume;
    }

    public void SetSettingsData()
    {
        // A new object is built rather than editing sData, and it holds no fullscreen value; the
        // same object is then saved and set as the shared settings.
        SettingsData data = new SettingsData();

        data.ShowHints = m_ChBox_ShowHint.isChecked;
        data.NiceCursor = m_ChBox_NiceCursor.isChecked;
        data.MusicVolume = m_MusicThumb.GetCurrentValue();
        data.SoundVolume = m_SoundThumb.GetCurrentValue();
        data.NatiralSoundVolume = m_AmbientThumb.GetCurrentValue();

        UserProfiles up = new UserProfiles();
        up.SetSettingsData(data);

        MainGameController.Instance.sData = data;
    }

    public void CloseDlg()
    {
        SetSettingsData();
        // Settings are saved before the panel is hidden, so changes made in the panel are kept
        // when it closes this way.
        GameObject.Find("MainMenuController").GetComponent<MainMenuController>().ActivatePanel(gameObject, false);
    }

    public void ActivateShowHint(bool bChecked)
    {
        // Tutorial flags are reset only when hints go from off to on; re-checking a box that is
        // already on leaves them alone. The fifteen flags tut0 to tut14 are cleared and saved, so
        // each tutorial can show again.
        if (bChecked && !MainGameController.Instance.sData.ShowHints)
        {
            MainGameController.Instance.tutorialData = UserProfiles.GetTutorialsData();
            MainGameController.Instance.tutorialData.tut0 = false;
            MainGameController.Instance.tutorialData.tut1 = false;
            MainGameController.Instance.tutorialData.tut2 = false;
            MainGameController.Instance.tutorialData.tut3 = false;
            MainGameController.Instance.tutorialData.tut4 = false;
            MainGameController.Instance.tutorialData.tut5 = false;
            MainGameController.Instance.tutorialData.tut6 = false;
            MainGameController.Instance.tutorialData.tut7 = false;
            MainGameController.Instance.tutorialData.tut8 = false;
            MainGameController.Instance.tutorialData.tut9 = false;
            MainGameController.Instance.tutorialData.tut10 = false;
            MainGameController.Instance.tutorialData.tut11 = false;
            MainGameController.Instance.tutorialData.tut12 = false;
            MainGameController.Instance.tutorialData.tut13 = false;
            MainGameController.Instance.tutorialData.tut14 = false;
            UserProfiles.SetTutorialsData();
        }

        MainGameController.Instance.sData.ShowHints = bChecked;
    }

    public void ActivateFullScreen(bool bChecked)
    {
        Screen.fullScreen = bChecked;
        if (bChecked)
        {
            // Fullscreen takes the last entry of Screen.resolutions; leaving fullscreen switches
            // to a fixed 800 by 600 window.
            Screen.SetResolution(Screen.resolutions[Screen.resolutions.Length - 1].width, Screen.resolutions[Screen.resolutions.Length - 1].height, bChecked);
        }
        else
        {
            Screen.SetResolution(800, 600, bChecked);
        }
    }


    public void ActivateNiceCursor(bool bChecked)
    {
        if (bChecked)
        {
            // The hotspot is the texture's top-left corner; passing null restores the system
            // cursor.
            Cursor.SetCursor(m_CursorTexture, Vector2.zero, CursorMode.Auto);
        }
        else
        {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }
    }
}
