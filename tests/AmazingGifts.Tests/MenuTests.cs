/*
 * Drives the main menu as a player would, through a UnityPlayer.Player that runs typed commands
 * such as click, type, check, slide and hover. After each command the host advances a little so
 * that fading dialogs have settled before the next command. Small helpers read label text, check
 * whether an object is present and collect high-score rows, and StartWithAnnAndBob builds the
 * two-profile state that most tests begin from. Each test starts the game through GameTest and
 * works the menu. It then checks the visible UI together with what UserProfiles has saved, and
 * several also require that Host counted no errors.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityPlayer;
using Xunit;

// The main menu's dialogs and rooms, driven as a player would: the example's typed commands on the started game.
public class MenuTests : GameTest
{
    /// <summary>
    /// Output goes to TextWriter.Null, so commands run without a log; xUnit makes a new instance
    /// for each test, so each test gets its own Player.
    /// </summary>
    readonly Player player = new Player(TextWriter.Null);

    /// <summary>
    /// Runs the commands in order and advances the host 0.3 s after each, a little past the 0.25 s
    /// fade, so the next command and any assert see a dialog fully shown or fully gone.
    /// </summary>
    void Do(params string[] commands)
    {
        foreach (string command in commands)
        {
            player.Run(command);
            Host.Run(0.3f);   // dialogs fade in and out (0.25 s)
        }
    }

    /// <summary>
    /// Looks the object up with Player.Find, unlike Shown, and returns the text of its UILabel.
    /// </summary>
    static string Text(string name)
    {
        return Player.Find(name).GetComponent<UILabel>().text;
    }

    /// <summary>
    /// GameObject.Find returns only active objects, so a dialog that exists but is hidden counts as
    /// not shown.
    /// </summary>
    static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    /// <summary>
    /// Enumerating a Transform yields its direct children in sibling order, so index 0 is the first
    /// rank; a child without a ScoreListItem gives a null entry.
    /// </summary>
    static ScoreListItem[] Rows(Transform holder)
    {
        return holder.Cast<Transform>().Select(t => t.GetComponent<ScoreListItem>()).ToArray();
    }

    /// <summary>
    /// The choose-player dialog must already be open, as StartGame or a click on ChoosePlayer
    /// leaves it in these tests.
    /// </summary>
    void CreatePlayer(string name)
    {
        Do("click NewPlayer", "type NameInput " + name, "click Create");
    }

    // Ann and Bob made through the choose-player dialog; Bob, made last, is the active one.
    void StartWithAnnAndBob()
    {
        StartGame();
        CreatePlayer("Ann");
        CreatePlayer("Bob");
        // Ok closes the dialog and keeps Bob, the profile made last, as the active player.
        Do("click Ok");
    }

    [Fact]
    public void CreatePlayerRefusesAnEmptyNameTheEnterNameTextAndATakenName()
    {
        StartGame();
        // Create is pressed with the field untouched, so its prompt text is what gets submitted,
        // and it is refused.
        Do("click NewPlayer", "click Create");
        Assert.Equal(Texts.IncorectName, Text("ErrorLabel"));
        // The field still shows the prompt after the refusal, which the next step depends on.
        Assert.Equal(Texts.EnterName, Text("NameInputLabel"));

        Do("click ErrorOk", "click Create");   // the field still says "Enter your name"
        Assert.Equal(Texts.IncorectName, Text("ErrorLabel"));

        // A real name passes, and no error panel is left open.
        Do("click ErrorOk", "type NameInput Ann", "click Create");
        Assert.False(Shown("ErrorPanel"));
        // A second profile with a name already in use is refused, and the saved list still holds a
        // single entry, so names stay unique.
        Do("click NewPlayer", "type NameInput Ann", "click Create");
        Assert.Equal(Texts.ThisNameIsAlreadyTaken, Text("ErrorLabel"));
        Assert.Equal(new[] { "Ann" }, UserProfiles.GetPlayersList());
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void SelectedPlayerSavedWithOkBecomesActiveAndIsGreeted()
    {
        StartWithAnnAndBob();
        // The greeting is HelloPlayer, a space, then the active profile's name.
        Assert.Equal(Texts.HelloPlayer + " Bob", Text("HelloLabel"));

        // Clicking a row only selects it; Ok saves the choice, closes the dialog and updates both
        // the greeting and the saved active profile.
        Do("click ChoosePlayer", "click Ann", "click Ok");

        Assert.False(Shown("ChoosePlayerDlg"));
        Assert.Equal(Texts.HelloPlayer + " Ann", Text("HelloLabel"));
        Assert.Equal("Ann", UserProfiles.GetActivePlayerData().name);
    }

    [Fact]
    public void DeletingEveryPlayerThenClosingReopensCreatePlayer()
    {
        StartWithAnnAndBob();
        // The row selected when the dialog opens is Bob, the active one, so Yes deletes Bob.
        Do("click ChoosePlayer", "click DeletePlayer", "click Yes");
        Assert.Equal(new[] { "Ann" }, UserProfiles.GetPlayersList());
        Assert.Equal("Ann", UserProfiles.GetActivePlayerData().name);   // the first one left is selected

        // After the last profile is deleted, Cancel cannot leave the dialog: it stays open and the
        // create panel appears, so a new name has to be given.
        Do("click DeletePlayer", "click Yes", "click Cancel");

        Assert.Empty(UserProfiles.GetPlayersList());
        Assert.True(Shown("ChoosePlayerDlg"));
        Assert.True(Shown("CreatePlayerPanel"));
    }

    [Fact]
    public void SettingsSavedOnCloseAreReadBackOnTheNextStart()
    {
        StartWithAnnAndBob();
        // Each setting is changed from its default, and Done both applies and saves them.
        Do("click Settings", "check ShowHints off", "check NiceCursor off",
           "slide MusicSlider 0.3", "slide EffectsSlider 0.2", "slide AmbientSlider 0.9", "check FullScreen on", "click Done");
        // The music volume reaches the audio source as soon as Done is clicked.
        Assert.Equal(0.3f, Scene.Sound.musicSourse.volume, 3);
        Assert.True(Screen.fullScreen);
        Assert.Equal(1280, Screen.width);   // the largest resolution

        // Host.Reset followed by StartGame stands for a new run, so every value checked below has
        // to come back from the saved profile.
        Host.Reset();
        StartGame();
        Do("click Settings");

        // Bob is still the active player after the restart.
        Assert.Equal(Texts.HelloPlayer + " Bob", Text("HelloLabel"));
        Assert.False(Player.Find("ShowHints").GetComponent<UICheckbox>().isChecked);
        Assert.False(Player.Find("NiceCursor").GetComponent<UICheckbox>().isChecked);
        Assert.Equal(0.3f, Player.Find("MusicSlider").GetComponent<UISlider>().sliderValue, 3);
        Assert.Equal(0.2f, Player.Find("EffectsSlider").GetComponent<UISlider>().sliderValue, 3);
        Assert.Equal(0.9f, Player.Find("AmbientSlider").GetComponent<UISlider>().sliderValue, 3);
        // The saved volumes are applied to the music and ambient sources at start, not only shown
        // on the sliders.
        Assert.Equal(0.3f, Scene.Sound.musicSourse.volume, 3);
        Assert.Equal(0.9f, Scene.Sound.ambientSourse.volume, 3);
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void NewPlayersStartWithTheDefaultSettingsAndTheLaterOnesKeepHintsAndNiceCursor()
    {
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");   // a decimal comma: the profile's numbers stay the same
        StartGame();
        CreatePlayer("Ann");
        // A new profile's saved music volume is 0.5, read straight from UserProfiles before any
        // dialog touches it.
        Assert.Equal(0.5f, new UserProfiles().GetSettingsData().MusicVolume);
        Do("click Ok", "click Settings");
        // The sliders show the new profile's defaults: music 0.5, effects 0.7, ambient 0.5.
        Assert.Equal(0.5f, Player.Find("MusicSlider").GetComponent<UISlider>().sliderValue, 3);
        Assert.Equal(0.7f, Player.Find("EffectsSlider").GetComponent<UISlider>().sliderValue, 3);
        Assert.Equal(0.5f, Player.Find("AmbientSlider").GetComponent<UISlider>().sliderValue, 3);
        Do("click Done", "click ChoosePlayer");

        CreatePlayer("Bob");   // made active, then the dialog is left with Cancel
        Do("click Cancel");

        // A profile made after another one has already been used still reads hints and nice cursor
        // on and music at 0.5.
        SettingsData bob = new UserProfiles().GetSettingsData();
        Assert.True(bob.ShowHints);
        Assert.True(bob.NiceCursor);
        Assert.Equal(0.5f, bob.MusicVolume);
    }

    [Fact]
    public void SwitchingHintsOnResetsTheTutorials()
    {
        StartWithAnnAndBob();
        // A tutorial is marked as seen and saved, so the reset below shows up in the saved data.
        MainGameController.Instance.tutorialData.tut3 = true;
        UserProfiles.SetTutorialsData();
        Do("click Settings", "check ShowHints off");
        Assert.True(UserProfiles.GetTutorialsData().tut3);   // switching off keeps them

        // Turning hints back on and closing with Done clears the seen tutorials and saves
        // ShowHints as true.
        Do("check ShowHints on", "click Done");

        Assert.False(UserProfiles.GetTutorialsData().tut3);
        Assert.True(new UserProfiles().GetSettingsData().ShowHints);
    }

    [Fact]
    public void HighScoresFillTheTopTenWithBuiltInNamesAndShowTheActivePlayerInItsFont()
    {
        StartWithAnnAndBob();
        MainGameController game = MainGameController.Instance;
        // playWithTime chooses the list that SetData writes the score into: true for adventure,
        // false for relaxation, as the two calls below use it.
        game.playWithTime = true;
        game.score = 850000;
        game.SetData();            // Bob's adventure score
        game.playWithTime = false;
        game.score = 1200000;
        game.SetData();            // and his relaxation score

        Do("click Score");
        HightScoresDlg dlg = Object.FindObjectOfType<HightScoresDlg>();
        // The adventure list is filled up to ten rows with built-in names, so one real score gives
        // ten rows.
        ScoreListItem[] adventure = Rows(dlg.adventureScoreHolder);
        Assert.Equal(10, adventure.Length);
        // 850,000 falls between the second and fourth built-in entries and takes third place.
        Assert.Equal(new[] { "John", "George", "Bob", "Steven" }, adventure.Take(4).Select(i => i.labelName.text));
        Assert.Equal("3.", adventure[2].labelIndex.text);
        // Ranks show as the number and a dot, and scores use thousands separators.
        Assert.Equal("850,000", adventure[2].labelScore.text);
        // Only the active player's row uses activePlayerFont; the built-in rows keep the normal
        // font.
        Assert.Same(dlg.activePlayerFont, adventure[2].labelName.font);
        Assert.NotSame(dlg.activePlayerFont, adventure[0].labelName.font);
        Assert.Equal("Nigel", adventure[9].labelName.text);
        Assert.Equal(Texts.Adventure, Text("SwitchListLabel"));

        // SwitchList hides the adventure holder, shows the relaxation list and relabels the
        // switch.
        Do("click SwitchList");

        Assert.Equal(Texts.Relaxetion, Text("SwitchListLabel"));
        Assert.False(dlg.adventureScoreHolder.gameObject.activeSelf);
        ScoreListItem[] relax = Rows(dlg.relaxationScoreHolder);
        Assert.Equal(10, relax.Length);
        // 1,200,000 beats every built-in relaxation score and tops the list.
        Assert.Equal("Bob", relax[0].labelName.text);
        Assert.Equal("1,200,000", relax[0].labelScore.text);
        Assert.Equal("George", relax[1].labelName.text);
    }

    [Fact]
    public void ScoresTrophiesAndGiftsWithNoPlayerAskForOne()
    {
        StartGame();
        // With no active profile, none of the three buttons opens its room.
        Do("click Score", "click Trophy", "click Gifts");

        // The current scene stays the main menu and the choose-player dialog opens instead.
        Assert.Same(MainGameController.Instance.MainMenuScene, MainGameController.Instance.currentScene);
        Assert.False(Shown("HighScoresDlg"));
        Assert.True(Shown("ChoosePlayerDlg"));
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void TrophyRoomEnablesEarnedTrophiesAndTellsTheirStoryOnHover()
    {
        StartWithAnnAndBob();
        MainGameController game = MainGameController.Instance;
        // Two trophy flags are set on the player and saved with SetData before the room is opened.
        game.player.Points250k = true;
        game.player.Combo10PerMove = true;
        game.SetData();

        Do("click Trophy");
        Assert.Same(game.TrophyScene, game.currentScene);
        TrophyController room = game.TrophyScene.GetComponent<TrophyController>();
        // The room enables exactly the trophies whose flags are saved.
        Assert.True(room.Points250k.isEnabled);
        Assert.True(room.Combo10PerMove.isEnabled);
        Assert.False(room.Points500k.isEnabled);
        // Before any hover, the name label shows the default text.
        Assert.Equal(Texts.DefaultTrophyNameText, Text("TrophyName"));

        // Hovering a trophy shows its own name and story; leaving restores the default texts.
        Do("hover Points250k on");
        Assert.Equal(Texts.Trophy2Name, Text("TrophyName"));
        Assert.Equal(Texts.Trophy2Story, Text("TrophyDescription"));
        Do("hover Points250k off");
        Assert.Equal(Texts.DefaultTrophyStoryText, Text("TrophyDescription"));

        Do("click Back");
        Assert.Same(game.MainMenuScene, game.currentScene);
        Assert.Equal(0, Host.ErrorCount);
    }

    [Fact]
    public void GiftsRoomHasAGiftForEachFinishedChapterAndAllWhenTheGameIsFinished()
    {
        StartWithAnnAndBob();
        MainGameController game = MainGameController.Instance;
        game.playWithTime = true;
        game.maxChapter = 3;       // chapters 1 and 2 finished
        game.SetData();

        Do("click Gifts");
        GiftsController room = game.GiftsScene.GetComponent<GiftsController>();
        // Nine gift buttons, one per chapter; with maxChapter at 3, only the first two are
        // enabled.
        Assert.Equal(new[] { true, true, false, false, false, false, false, false, false }, room.giftsButtons.Select(g => g.isEnabled));
        Do("hover Gift2 on");
        // Hovering a gift describes it with ForCompletingChapter and the chapter number.
        Assert.Equal(Texts.ForCompletingChapter + " 2", Text("GiftsDescription"));
        Do("hover Gift2 off", "click Back");
        Assert.Same(game.MainMenuScene, game.currentScene);

        // FinishedGame enables every gift, whatever maxChapter holds.
        game.player.FinishedGame = true;
        game.SetData();
        Do("click Gifts");
        Assert.All(room.giftsButtons, g => Assert.True(g.isEnabled));
    }

    [Fact]
    public void MenuButtonsCommentOnHoverLogoLightsUpHelpGoesBackAndExitQuits()
    {
        StartWithAnnAndBob();
        Do("hover Score on");
        // Hovering a menu button shows its comment text.
        Assert.Equal(Texts.CommentOnScore, Text("CommentLabel"));
        Do("hover Score off");
        // Leaving the button removes the whole Comment object, not just its text.
        Assert.False(Shown("Comment"));

        Do("hover Logo on");
        Assert.True(Shown("LogoHover"));
        Assert.False(Shown("LogoNormal"));
        Do("hover Logo off");
        Assert.True(Shown("LogoNormal"));
        Assert.False(Shown("LogoHover"));
        player.Run("hover Logo on");   // and off again within a frame
        // However quickly the logo hover is switched, the logo ends in its normal state.
        Do("hover Logo off");
        Assert.True(Shown("LogoNormal"));
        Assert.False(Shown("LogoHover"));

        MainGameController game = MainGameController.Instance;
        Do("click Help");
        // Help switches to the help screen, and Back returns to the menu.
        Assert.Same(game.currentScene, Scene.HelpScreen);
        Do("click Back");
        Assert.Same(game.MainMenuScene, game.currentScene);

        Do("click Exit");
        // Exit asks the host to quit.
        Assert.True(Host.QuitRequested);
    }

    [Fact]
    public void MenuMusicPlaysAtTheSettingsVolumeAndEffectsTakeTheEffectsVolume()
    {
        StartWithAnnAndBob();
        AudioSource music = Scene.Sound.musicSourse;
        // The menu track starts at the profile's default music volume.
        Assert.Equal("Music00", music.played.Last());
        Assert.Equal(0.5f, music.volume, 3);

        // Settings, the trophy room and the way back do not change or restart the menu music, as
        // the Distinct check below confirms.
        Do("click Settings", "slide EffectsSlider 0.25", "click Done", "click Trophy", "click Back");
        // PlayEffect(5) plays Effect05 on the effect child's source, at the effects volume just
        // saved.
        Scene.Sound.PlayEffect(5);
        // One short frame is enough for the effect to start.
        Host.Frame(0.02f);

        Assert.Equal(new[] { "Music00" }, music.played.Distinct());
        AudioSource effect = Scene.Sound.GetComponentInChildren<AudioEffect>().GetComponent<AudioSource>();
        Assert.Equal("Effect05", effect.played.Single());
        Assert.Equal(0.25f, effect.volume, 3);

        Do("click PlayPuzzles");
        // Six seconds of host time cover the change to Puzzles mode and its track.
        Host.Run(6f);
        Assert.Equal("Music01", music.played.Last());
        Assert.True(music.isPlaying);
        // The new track keeps the music volume.
        Assert.Equal(0.5f, music.volume, 3);
    }
}
