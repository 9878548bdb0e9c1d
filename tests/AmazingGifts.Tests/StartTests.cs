using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void SplashLeadsToMainMenuGreetingTheActivePlayer()
    {
        new UserProfiles().AddNewUser("Ann");

        StartGame();

        Assert.Same(MainGameController.Instance.MainMenuScene, MainGameController.Instance.currentScene);
        Assert.Equal(Texts.HelloPlayer + " Ann", GameObject.Find("HelloLabel").GetComponent<UILabel>().text);
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void NewUserIsAskedToChooseAPlayer()
    {
        StartGame();

        Assert.Same(MainGameController.Instance.MainMenuScene, MainGameController.Instance.currentScene);
        Assert.True(GameObject.Find("ChoosePlayerDlg").activeInHierarchy);
        Assert.Equal(Texts.ThereIsNoActivePlayer, GameObject.Find("HelloLabel").GetComponent<UILabel>().text);
    }
}
