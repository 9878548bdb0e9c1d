using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test gets a clean engine and its own documents folder ($HOME/Documents) in a temporary home.
public abstract class GameTest : IDisposable
{
    /// <summary>
    /// A new folder for every test, so no saved profile carries over from one test to the next.
    /// </summary>
    readonly string home = Path.Combine(Path.GetTempPath(), "ag-test-" + Guid.NewGuid().ToString("N"));
    readonly string oldHome = Environment.GetEnvironmentVariable("HOME");
    readonly CultureInfo oldCulture = CultureInfo.CurrentCulture;

    protected GameTest()
    {
        Directory.CreateDirectory(Path.Combine(home, "Documents"));
        // .NET resolves MyDocuments as $HOME/Documents, so the game's saves land in this folder.
        Environment.SetEnvironmentVariable("HOME", home);
        Directory.SetCurrentDirectory(AppContext.BaseDirectory);   // the game folder: AG_Data/, Data/, splash/
        Host.Reset();
        // The game's own statics live on from the test before, as they would not in a new program.
        Board.boardItemsMapPosition = null;
        PuzzleBoard.boardItemsMapPosition = null;
        MiniGameBoard.currentMGState = MiniGameBoard.MGState.PLAYING;
        MiniGameBoard.currentlyRotatingCards = 0;
        LevelController.lives = 3;
        MainGameController.cheat = false;
        UnityEngine.Random.InitState(1);   // boards repeat from run to run
    }

    // Builds the scene as the example does and plays it from the splash to the main menu.
    protected static void StartGame()
    {
        Host.LoadScene(UnityPlayer.Scene.Build);
        Host.Frame(0.02f);
        // Space leaves the splash.
        Input.PressKey(KeyCode.Space);
        Host.Run(2f);
    }

    public void Dispose()
    {
        Host.Reset();
        Environment.SetEnvironmentVariable("HOME", oldHome);
        CultureInfo.CurrentCulture = oldCulture;
        // Deletes the profiles the test saved along with the folder.
        Directory.Delete(home, true);
    }
}
