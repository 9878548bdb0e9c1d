/// <summary>
/// Plain record for hint, cursor and three volume settings.
/// </summary>
public class SettingsData {
    public bool ShowHints;
    public bool NiceCursor = false;
    public float MusicVolume;
    public float SoundVolume;
    public float NatiralSoundVolume;
}
