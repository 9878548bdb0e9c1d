using UnityEngine;
using Xunit;

public class UserProfilesTests : GameTest
{
    [Fact]
    public void NewPlayerBecomesActiveWithDefaultSettings()
    {
        new GameObject("MainGameController").AddComponent<MainGameController>();
        UserProfiles profiles = new UserProfiles();

        profiles.AddNewUser("Ann");

        Assert.Equal("Ann", UserProfiles.GetActivePlayerData().name);
        SettingsData settings = profiles.GetSettingsData();
        Assert.True(settings.ShowHints);
        Assert.True(settings.NiceCursor);
        Assert.Equal(0.5f, settings.MusicVolume);
        Assert.Equal(0.7f, settings.SoundVolume);
    }
}
