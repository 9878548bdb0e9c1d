/*
 * Starts the game from launch and checks which scene the main controller reports, the greeting
 * label and the host's error count. Each test prepares its own starting state first: a stored
 * user, no user, or a game folder whose splash folder is empty.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void SplashLeadsToMainMenuGreetingTheActivePlayer()
    {
        // With Ann added before start, the greeting is the HelloPlayer text, a space, then her
        // name.
        new UserProfiles().AddNewUser("Ann");

        StartGame();

        Assert.Same(MainGameController.Instance.MainMenuScene, MainGameController.Instance.currentScene);
        Assert.Equal(Texts.HelloPlayer + " Ann", GameObject.Find("HelloLabel").GetComponent<UILabel>().text);
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void NewUserIsAskedToChooseAPlayer()
    {
        // With no user added, the menu opens the choose-player dialog and shows the
        // no-active-player text.
        StartGame();

        Assert.Same(MainGameController.Instance.MainMenuScene, MainGameController.Instance.currentScene);
        Assert.True(GameObject.Find("ChoosePlayerDlg").activeInHierarchy);
        Assert.Equal(Texts.ThereIsNoActivePlayer, GameObject.Find("HelloLabel").GetComponent<UILabel>().text);
    }

    [Fact]
    public void SplashWithNoImagesStillShowsTheDeveloperLogoBeforeTheGameStarts()
    {
        // A game folder whose splash folder holds no image.
        string game = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "game");
        // Only these two data files are copied, so texts and level times load while the splash
        // folder stays empty.
        foreach (string file in new[] { "AG_Data/texts.txt", "Data/leveltime.xml" })
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(game, file)));
            File.Copy(Path.Combine(AppContext.BaseDirectory, file), Path.Combine(game, file));
        }
        Directory.CreateDirectory(Path.Combine(game, "splash"));
        Directory.SetCurrentDirectory(game);

        Host.LoadScene(UnityPlayer.Scene.Build);
        Host.Run(2f);
        Assert.Same(UnityPlayer.Scene.SplashScreen, MainGameController.Instance.currentScene);   // the logo fades in and stays

        // Two plus four seconds, six in all, is enough for the menu to replace the logo.
        Host.Run(4f);
        Assert.Same(MainGameController.Instance.MainMenuScene, MainGameController.Instance.currentScene);
    }
}
