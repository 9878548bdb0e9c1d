// The scene's roots and every screen and dialog outside the level/puzzle play screens, as the Unity scene held them
// (no .unity file on this machine: built in code, each component's fields set as the editor would have).
// Screen roots (all inactive at start but the splash): Splash, Loading, MainMenu (with the dialogs ChoosePlayerDlg,
// SettingsDlg, HighScoresDlg), Map, TrophyRoom, GiftsRoom, Help, Comics, Continue, YouLose, Quit.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityPlayer
{
    public static partial class Scene
    {
        // What the menus part built (Build() and the play part use these).
        public static MainGameController Game;
        /// <summary>
        /// Set in BuildGameController, which also stores the same component in
        /// Game.soundController, so both references point at one SoundController.
        /// </summary>
        public static SoundController Sound;
        public static MainMenuController Menu;
        public static Camera MainCamera;
        /// <summary>
        /// Filled at the top of BuildMenus before any screen builder runs. Each Build* method reads
        /// its screen from these fields, so calling a builder before those assignments would hand
        /// it null.
        /// </summary>
        public static GameObject SplashScreen, LoadingScreen, MainMenuScreen, MapScreen, TrophyScreen, GiftsScreen,
            HelpScreen, ComicsScreen, ContinueScreen, YouLoseScreen, QuitScreen;
        /// <summary>
        /// Assigned from the return values of the three dialog builders inside BuildMainMenu, then
        /// copied into Menu's fields at the end of BuildMenus.
        /// </summary>
        public static GameObject ChoosePlayerDialog, SettingsDialog, HighScoresDialog;

        /// <summary>Levels in each chapter (the last one is the memory bonus level): as many as Texts has level stories.</summary>
        public static readonly int[] LevelsPerChapter = { 5, 6, 7, 8, 9, 9, 9, 11, 11 };

        /// <summary>Music clips by index: 0 menu and map, 1 puzzles, then one per chapter (SwitchMusicClip(currentChapter)).</summary>
        public const int MusicClipCount = 10;
        /// <summary>Effect clips by index (SoundController.PlayEffect: up to 37 used).</summary>
        public const int EffectClipCount = 40;

        /// <summary>
        /// The steps run in a fixed order. The game controller comes first because Game is written
        /// to at the end. Texts and the camera follow. MainMenuController is next, so Menu exists
        /// before BuildMainMenu and the choose-player dialog write into it. The screen roots are
        /// created before the builders that fill them. Only after every builder has returned are
        /// the screens and dialogs wired into Game and Menu.
        /// </summary>
        static void BuildMenus()
        {
            BuildGameController();
            // Texts gets a root object of its own, and no field is set on it here.
            var texts = Obj("Texts");
            Add<Texts>(texts);
            BuildCamera();
            // menuRoot is passed on as the message receiver of the main menu buttons and of some
            // dialog buttons, so those messages reach MainMenuController.
            var menuRoot = Obj("MainMenuController");
            Menu = Add<MainMenuController>(menuRoot);

            SplashScreen = Obj("Splash");
            LoadingScreen = Obj("Loading", null, false);
            MainMenuScreen = Obj("MainMenu", null, false);
            MapScreen = Obj("Map", null, false);
            TrophyScreen = Obj("TrophyRoom", null, false);
            GiftsScreen = Obj("GiftsRoom", null, false);
            HelpScreen = Obj("Help", null, false);
            ComicsScreen = Obj("Comics", null, false);
            ContinueScreen = Obj("Continue", null, false);
            YouLoseScreen = Obj("YouLose", null, false);
            QuitScreen = Obj("Quit", null, false);

            // Each builder fills the root it reads from the static fields. BuildMainMenu also
            // creates the three dialogs and stores them in ChoosePlayerDialog, SettingsDialog and
            // HighScoresDialog.
            BuildSplash();
            BuildLoading();
            BuildMainMenu(menuRoot);
            BuildMap();
            BuildTrophyRoom();
            BuildGiftsRoom();
            BuildHelp();
            BuildComics();
            BuildContinue();
            BuildYouLose();
            BuildQuit();

            // Game gets five of the screens. Comics, Continue, Help and Quit go to Menu below, and
            // Loading goes to the splash controller.
            Game.MainMenuScene = MainMenuScreen;
            Game.MapScene = MapScreen;
            Game.TrophyScene = TrophyScreen;
            Game.GiftsScene = GiftsScreen;
            Game.YouLoseScene = YouLoseScreen;

            // This runs after BuildMainMenu has set the dialog fields. Moved above the
            // BuildMainMenu call, it would copy null into Menu.
            Menu.chosePlayerDlg = ChoosePlayerDialog;
            Menu.settingsDlg = SettingsDialog;
            Menu.highScoresDlg = HighScoresDialog;
            Menu.comicsScreen = ComicsScreen;
            Menu.continueScreen = ContinueScreen;
            Menu.helpScreen = HelpScreen;
            Menu.quitScreen = QuitScreen;
        }

        // ---------------------------------------------------------------- roots

        static void BuildGameController()
        {
            var root = Obj("MainGameController");
            Game = Add<MainGameController>(root);

            // Music and ambient are two looping AudioSources on children of SoundController.
            // Effects get no fixed source; instead SoundController receives the prefab below as
            // effectSoursePref.
            var soundGo = Obj("SoundController", root);
            var music = Add<AudioSource>(Obj("Music", soundGo));
            music.loop = true;
            var ambient = Add<AudioSource>(Obj("Ambient", soundGo));
            ambient.loop = true;
            Sound = Add<SoundController>(soundGo);
            Sound.musicSourse = music;
            Sound.ambientSourse = ambient;

            // One effect: an AudioSource that plays its clip, then goes (AudioEffect).
            var effect = Host.NewPrefab("EffectSource");
            Add<AudioSource>(effect);
            Add<AudioEffect>(effect);
            Sound.effectSoursePref = effect;

            // The clip sets are 10 music clips of 60 s, 40 effects of 1 s and 9 ambient clips of
            // 30 s. At 44100 Hz a 60 s clip is 60 × 44100 = 2,646,000 samples.
            Sound.musicClip = Clips("Music", MusicClipCount, 60f);
            Sound.effectClip = Clips("Effect", EffectClipCount, 1f);
            Sound.ambientClip = Clips("Ambient", 9, 30f);
            // Game reaches the sound controller through this field.
            Game.soundController = Sound;
        }

        /// <summary>Silent placeholder clips named prefix00, prefix01, ... of the given length.</summary>
        static AudioClip[] Clips(string prefix, int count, float seconds)
        {
            // The sample count is seconds × frequency, truncated to int: 1 s gives 44100 samples
            // and 30 s gives 1,323,000.
            const int frequency = 44100;
            var clips = new AudioClip[count];
            for (int i = 0; i < count; i++)
                clips[i] = AudioClip.Create(prefix + i.ToString("00"), (int)(seconds * frequency), 1, frequency, false);
            return clips;
        }

        static void BuildCamera()
        {
            var go = Obj("Main Camera");
            // The "MainCamera" tag is what makes Camera.main return this camera.
            go.tag = "MainCamera";
            // The camera sits 10 units back on z and looks along +z, Unity's default direction, so
            // objects at z 0 are in front of it.
            go.transform.position = new Vector3(0f, 0f, -10f);
            MainCamera = Add<Camera>(go);
            // With orthographicSize 5 the view is 10 world units high at any resolution; the width
            // follows the screen's aspect ratio.
            MainCamera.orthographic = true;
            MainCamera.orthographicSize = 5f;
        }

        // ---------------------------------------------------------------- small builders

        static Texture2D Picture(string name, int width, int height)
        {
            // Only the size and the name are set; the pixels keep Texture2D's default contents.
            var t = new Texture2D(width, height);
            t.name = name;
            return t;
        }

        static UITexture TextureWidget(string name, GameObject parent, Texture texture = null)
        {
            var go = Obj(name, parent);
            var t = Add<UITexture>(go);
            // texture defaults to null, which leaves the widget without a texture.
            t.mainTexture = texture;
            return t;
        }

        /// <summary>A button with a label child showing <paramref name="caption"/>.</summary>
        static GameObject CaptionButton(string name, GameObject parent, GameObject target, string functionName, string caption)
        {
            // The label is a child of the button, named after it with "Label" appended, for
            // example "OkLabel".
            var b = Button(name, parent, target, functionName);
            Label(name + "Label", b, caption);
            return b;
        }

        /// <summary>A dialog: a UIPanel (PanelActivation fades it) with a background sprite.</summary>
        static GameObject Dialog(string name, GameObject parent, bool active = false)
        {
            // Every Dialog call in this file keeps the default active = false, so each dialog
            // starts hidden.
            var d = Panel(name, parent, active);
            Sprite("Background", d, "dialog_bg");
            return d;
        }

        // ---------------------------------------------------------------- splash and loading

        static void BuildSplash()
        {
            Add<UIPanel>(SplashScreen);
            var splash = Add<SplashController>(SplashScreen);
            // devLogo takes an array; one 1024×768 picture is given here.
            splash.devLogo = new[] { Picture("TorvolorLogo", 1024, 768) };
            // The splash controller holds a reference to the Loading root.
            splash.loadingScene = LoadingScreen;
        }

        static void BuildLoading()
        {
            Add<UIPanel>(LoadingScreen);
            // Loading gets a full-size 1024×768 background and a fixed label, and no controller of
            // its own here.
            TextureWidget("LoadingBackground", LoadingScreen, Picture("loading_bg", 1024, 768));
            Label("LoadingLabel", LoadingScreen, "Loading...");
        }

        // ---------------------------------------------------------------- main menu and its dialogs

        static readonly (string name, Comment.CommentText comment)[] MenuButtons =
        {
            ("PlayAdventures", Comment.CommentText.OnPlayAdventures),
            ("PlayRelax", Comment.CommentText.OnPlayRelax),
            ("PlayPuzzles", Comment.CommentText.OnPuzzles),
            ("ChoosePlayer", Comment.CommentText.OnChoosePlayer),
            ("Settings", Comment.CommentText.OnSettings),
            ("Score", Comment.CommentText.OnScore),
            ("Trophy", Comment.CommentText.OnTrophy),
            ("Gifts", Comment.CommentText.OnGifts),
            ("Help", Comment.CommentText.OnHelp),
            ("Exit", Comment.CommentText.OnExit),
        };

        static void BuildMainMenu(GameObject menuRoot)
        {
            var screen = MainMenuScreen;
            Add<UIPanel>(screen);
            TextureWidget("MenuBackground", screen, Picture("menu_bg", 1024, 768));

            // The BoxCollider gives the logo a hit area for the mouse. Both textures are children
            // of the logo, and only the normal one is active at start.
            var logo = Obj("Logo", screen);
            Add<BoxCollider>(logo);
            var logoButton = Add<LogoImageButton>(logo);
            logoButton.normal = TextureWidget("LogoNormal", logo, Picture("logo", 512, 256));
            logoButton.hover = TextureWidget("LogoHover", logo, Picture("logo_hover", 512, 256));
            logoButton.hover.gameObject.SetActive(false);

            // Created with no caption; Menu holds it through helloLabel.
            Menu.helloLabel = Label("HelloLabel", screen);

            // The comment shown while the mouse is over a menu button.
            var comment = Obj("Comment", screen, false);
            // One comment object and one label are shared by every menu button's Comment
            // component.
            Sprite("CommentBackground", comment, "comment_bg");
            var commentLabel = Label("CommentLabel", comment);

            var buttons = Obj("Buttons", screen);
            // All buttons sit at x -300, stacked from y 200 down in steps of 45. The first
            // (PlayAdventures) is at 200, the fifth (Settings) at 20, and the tenth (Exit) at 200
            // − 9 × 45 = −205.
            float y = 200f;
            foreach (var mb in MenuButtons)
            {
                // The button's name doubles as the function name sent to MainMenuController on
                // menuRoot, so renaming an entry in MenuButtons also changes the message it sends.
                var b = Button(mb.name, buttons, menuRoot, mb.name);
                b.transform.localPosition = new Vector3(-300f, y, 0f);
                y -= 45f;
                var image = Add<UIImageButton>(b);
                // Sprite names are "mm_" + name with _hover, _pressed and _disabled suffixes, for
                // example mm_Exit_hover. The Image child starts with the normal sprite.
                image.target = Sprite("Image", b, "mm_" + mb.name);
                image.normalSprite = "mm_" + mb.name;
                image.hoverSprite = "mm_" + mb.name + "_hover";
                image.pressedSprite = "mm_" + mb.name + "_pressed";
                image.disabledSprite = "mm_" + mb.name + "_disabled";
                // Each button's Comment gets its own text key from the table but shares the
                // comment object and its label.
                var c = Add<Comment>(b);
                c.m_CommentText = mb.comment;
                c.m_Comment = comment;
                c.m_Label = commentLabel;
            }

            // The three dialogs become children of the main menu screen.
            ChoosePlayerDialog = BuildChoosePlayerDialog(screen, menuRoot);
            SettingsDialog = BuildSettingsDialog(screen);
            HighScoresDialog = BuildHighScoresDialog(screen, menuRoot);
        }

        static GameObject BuildChoosePlayerDialog(GameObject screen, GameObject menuRoot)
        {
            var dlg = Dialog("ChoosePlayerDlg", screen);
            var c = Add<ChosePlayerDlg>(dlg);
            // The dialog reaches MainMenuController through mmControl.
            c.mmControl = Menu;
            Label("Title", dlg, "Choose player");

            // The PlayerList holder gets no children in this builder.
            c.playerListItemsHolder = Obj("PlayerList", dlg).transform;

            // The list item: a button with the player's name; its background shows when it is selected.
            var item = Host.NewPrefab("PlayerButton");
            Add<BoxCollider>(item);
            var itemButton = Add<UIButton>(item);
            var nameLabel = Label("Name", item);
            var selectedBg = Sprite("Selected", item, "player_selected").gameObject;
            selectedBg.SetActive(false);
            var listItem = Add<PlayerListItem>(item);
            listItem.playersNameLabel = nameLabel;
            listItem.buttonBackGround = selectedBg;
            // playerButtonPref holds the UIButton on the prefab, not the prefab's GameObject.
            c.playerButtonPref = itemButton;

            CaptionButton("NewPlayer", dlg, dlg, "OpenCreateNewPlayer", "New player");
            var delete = CaptionButton("DeletePlayer", dlg, dlg, "OpenDeletePlayerDlg", "Delete player");
            // Of these buttons, only the delete button gets a UIImageButton, which is kept as
            // deleteButton. Its sprites are btn, btn_hover, btn_pressed and btn_disabled.
            c.deleteButton = Add<UIImageButton>(delete);
            c.deleteButton.target = Sprite("Image", delete, "btn");
            c.deleteButton.normalSprite = "btn";
            c.deleteButton.hoverSprite = "btn_hover";
            c.deleteButton.pressedSprite = "btn_pressed";
            c.deleteButton.disabledSprite = "btn_disabled";
            CaptionButton("Ok", dlg, dlg, "SaveChanges", "OK");
            CaptionButton("Cancel", dlg, dlg, "CloseDlg", "Cancel");

            // Create a player: a name field, create / cancel.
            var create = Dialog("CreatePlayerPanel", dlg);
            // The create panel, the delete question and the error panel are dialogs inside dlg, so
            // each starts inactive as a child of the choose-player dialog.
            c.m_CreateNewPlayerPanel = create;
            Label("Prompt", create, "Enter your name:");
            var field = Obj("NameInput", create);
            Add<BoxCollider>(field);
            var input = Add<UIInput>(field);
            input.label = Label("NameInputLabel", field, "Enter your name");   // the default text (texts.txt EnterYourName)
            // The typed name is capped at 16 characters.
            input.maxChars = 16;
            c.m_NameEdit = input;
            // Create sends AddNewPlayer and CancelCreate sends CloseNewPlayerPanel, both to
            // ChosePlayerDlg on dlg.
            CaptionButton("Create", create, dlg, "AddNewPlayer", "Create");
            CaptionButton("CancelCreate", create, dlg, "CloseNewPlayerPanel", "Cancel");

            // Delete the selected player?
            var delDlg = Dialog("DeletePlayerDlg", dlg);
            c.m_DeletePlayerDlg = delDlg;
            Label("Question", delDlg, "Delete the selected player?");
            CaptionButton("Yes", delDlg, dlg, "DeleteSelected", "Yes");
            CaptionButton("No", delDlg, menuRoot, "CloseDlg", "No");

            // A refused name.
            var error = Dialog("ErrorPanel", dlg);
            c.inputErrorPanel = error;
            // The error label starts empty; inputErrorLabel is how ChosePlayerDlg reaches it.
            c.inputErrorLabel = Label("ErrorLabel", error);
            CaptionButton("ErrorOk", error, menuRoot, "CloseDlg", "OK");
            return dlg;
        }

        static GameObject BuildSettingsDialog(GameObject screen)
        {
            var dlg = Dialog("SettingsDlg", screen);
            var s = Add<SettingsDlg>(dlg);
            Label("Title", dlg, "Settings");
            // The controls come from SettingsControls, which PlayOptionsPanel also calls, so a
            // change there alters both dialogs.
            SettingsControls(s, dlg);
            // Done sends CloseDlg to the SettingsDlg on this dialog.
            CaptionButton("Done", dlg, dlg, "CloseDlg", "OK");
            return dlg;
        }

        /// <summary>What the settings dialog holds, in the main menu and in the pause menus alike.</summary>
        static void SettingsControls(SettingsDlg s, GameObject dlg)
        {
            // The cursor picture is 32×32.
            s.m_CursorTexture = Picture("cursor", 32, 32);
            // The credits object starts inactive and is held as m_CreatorsMenu.
            var credits = Obj("Credits", dlg, false);
            Label("CreditsLabel", credits, "Torvolor");
            s.m_CreatorsMenu = credits;

            // Each checkbox sends its Activate function to the dialog itself, where SettingsDlg
            // sits.
            s.m_ChBox_ShowHint = Checkbox("ShowHints", dlg, dlg, "ActivateShowHint", "Show hints");
            s.m_ChBox_NiceCursor = Checkbox("NiceCursor", dlg, dlg, "ActivateNiceCursor", "Nice cursor");
            s.m_ChBox_FullScreen = Checkbox("FullScreen", dlg, dlg, "ActivateFullScreen", "Full screen");

            // Three sliders are built, one per ThumbSlider.SoundType: music, effects and ambient.
            s.m_MusicThumb = VolumeSlider("MusicSlider", dlg, ThumbSlider.SoundType.MUSIC, "Music");
            s.m_SoundThumb = VolumeSlider("EffectsSlider", dlg, ThumbSlider.SoundType.EFFECTS, "Effects");
            s.m_AmbientThumb = VolumeSlider("AmbientSlider", dlg, ThumbSlider.SoundType.AMBIENT, "Ambient");

        }

        static UICheckbox Checkbox(string name, GameObject parent, GameObject receiver, string functionName, string caption)
        {
            var go = Obj(name, parent);
            // The BoxCollider gives the checkbox a hit area for clicks.
            Add<BoxCollider>(go);
            var box = Add<UICheckbox>(go);
            // The Checkmark child is the sprite that UICheckbox uses as its check mark.
            box.checkSprite = Sprite("Checkmark", go, "check");
            box.eventReceiver = receiver;
            box.functionName = functionName;
            Label(name + "Label", go, caption);
            return box;
        }

        /// <summary>A volume slider: UISlider (sends OnSliderChange to its thumb), its foreground bar (whose x scale
        /// is the bar's width) and the thumb (ThumbSlider), which SettingsDlg reads the value from.</summary>
        static ThumbSlider VolumeSlider(string name, GameObject parent, ThumbSlider.SoundType type, string caption)
        {
            var go = Obj(name, parent);
            Add<BoxCollider>(go);
            Label(name + "Label", go, caption);
            var fg = Sprite("Foreground", go, "slider_fg").gameObject;
            // The bar is 200 × 20 in local units.
            fg.transform.localScale = new Vector3(200f, 20f, 1f);
            var thumbGo = Obj("Thumb", go);
            Sprite("ThumbImage", thumbGo, "slider_thumb");
            var thumb = Add<ThumbSlider>(thumbGo);
            thumb.soundType = type;
            thumb.m_Foreground = fg;
            // The UISlider is added after the thumb and the foreground exist. Its messages go to
            // the thumb object.
            var slider = Add<UISlider>(go);
            slider.eventReceiver = thumbGo;
            slider.functionName = "OnSliderChange";
            // The thumb is returned, not the slider, because SettingsDlg keeps the ThumbSlider
            // references (m_MusicThumb and the rest).
            return thumb;
        }

        static GameObject BuildHighScoresDialog(GameObject screen, GameObject menuRoot)
        {
            var dlg = Dialog("HighScoresDlg", screen);
            var h = Add<HightScoresDlg>(dlg);
            Label("Title", dlg, "High scores");

            var item = Host.NewPrefab("ScoreListItem");
            // The list item prefab carries three labels: index, name and score.
            var sli = Add<ScoreListItem>(item);
            sli.labelIndex = Label("Index", item);
            sli.labelName = Label("Name", item);
            sli.labelScore = Label("Score", item);
            h.scoreListItemPref = item;

            // The adventure holder starts active and the relaxation holder inactive.
            h.adventureScoreHolder = Obj("AdventureScores", dlg).transform;
            h.relaxationScoreHolder = Obj("RelaxationScores", dlg, false).transform;

            // The SwitchList button sends SwitchList to the dialog; its label is held as
            // switchScoreListButtonLabel.
            var sw = Button("SwitchList", dlg, dlg, "SwitchList");
            h.switchScoreListButtonLabel = Label("SwitchListLabel", sw);

            var font = Host.NewPrefab("ActivePlayerFont");
            // The font sits on a prefab of its own; HightScoresDlg keeps only the UIFont.
            h.activePlayerFont = Add<UIFont>(font);

            // Close sends CloseDlg to menuRoot, the MainMenuController, rather than to the dialog.
            CaptionButton("Close", dlg, menuRoot, "CloseDlg", "Close");
            return dlg;
        }

        // ---------------------------------------------------------------- map

        static void BuildMap()
        {
            var screen = MapScreen;
            Add<UIPanel>(screen);
            var map = Add<MapController>(screen);

            var pages = Obj("ChapterPages", screen);
            var chapterButtons = Obj("ChapterButtons", screen);
            var levels = Obj("LevelButtons", screen);
            // All three arrays have nine slots and are filled one per chapter. c runs from 0 to 8
            // and also indexes LevelsPerChapter, which has nine entries.
            map.mapChapters = new GameObject[9];
            map.mapChaptersButtons = new GameObject[9];
            map.levelbuttons = new GameObject[9];
            for (int c = 0; c < 9; c++)
            {
                // chapter is 1-based for names: c = 0 builds Chapter1Page, Chapter1 and
                // Chapter1Levels.
                int chapter = c + 1;
                // The chapter's map page.
                var page = Obj("Chapter" + chapter + "Page", pages, false);
                // Each chapter page shows a 1024×768 picture named map_chapterN.
                TextureWidget("PageImage", page, Picture("map_chapter" + chapter, 1024, 768));
                map.mapChapters[c] = page;

                // The chapter's bookmark: child 0 its image, child 1 its number (SwitchChapter reads it).
                var cb = Button("Chapter" + chapter, chapterButtons, screen, "SwitchChapter");
                var cbImage = Sprite("Image", cb, "chapter" + chapter);
                Label("Number", cb, chapter.ToString());
                // The UIImageButton targets the Image child, with sprites chapterN,
                // chapterN_hover, chapterN_pressed and chapterN_disabled.
                var ib = Add<UIImageButton>(cb);
                ib.target = cbImage;
                ib.normalSprite = "chapter" + chapter;
                ib.hoverSprite = "chapter" + chapter + "_hover";
                ib.pressedSprite = "chapter" + chapter + "_pressed";
                ib.disabledSprite = "chapter" + chapter + "_disabled";
                map.mapChaptersButtons[c] = cb;

                // The level buttons: child 0 the path between them, child i the button of level i.
                var group = Obj("Chapter" + chapter + "Levels", levels, false);
                Sprite("Path", group, "map_path" + chapter);
                // l runs from 1 to the chapter's count. Chapter 1 (5 levels) gets Level1 to
                // Level5, and chapter 8 (11 levels) gets Level1 to Level11.
                for (int l = 1; l <= LevelsPerChapter[c]; l++)
                {
                    var lb = Obj("Level" + l, group);
                    // x steps by 70 from −330, while y cycles with l % 3 through −170, −140 and
                    // −200. Level 1 sits at (−330, −170), level 3 at (−190, −200) and level 11 at
                    // (370, −140).
                    lb.transform.localPosition = new Vector3(-400f + 70f * l, -200f + 30f * (l % 3), 0f);
                    Add<BoxCollider>(lb);
                    // The last level of each chapter gets the bonus sprite; in chapter 1 that is
                    // Level5.
                    string sprite = l == LevelsPerChapter[c] ? "map_bonus_level" : "map_level";
                    Sprite("Image", lb, sprite);
                    Label("Number", lb, l.ToString());
                    Add<MapImageButton>(lb);
                }
                map.levelbuttons[c] = group;
            }

            // The three labels start empty; MapController holds them.
            map.chapterNameLabel = Label("ChapterName", screen);
            map.chapterLevelLabel = Label("ChapterLevel", screen);
            map.chapterStoryLabel = Label("ChapterStory", screen);

            // loadLevelButton is the Play button's GameObject.
            map.loadLevelButton = CaptionButton("Play", screen, screen, "LoadSelectedLevel", "Play");
            CaptionButton("MainMenu", screen, screen, "OpenGoToMainMenuDlg", "Main menu");

            // All three map dialogs send their buttons' messages to the map screen, where
            // MapController sits.
            var toMenu = Dialog("ToMainMenuDlg", screen);
            Label("Question", toMenu, "Go back to the main menu?");
            CaptionButton("Yes", toMenu, screen, "LoadMainMenu", "Yes");
            CaptionButton("No", toMenu, screen, "CloseDlg", "No");
            map.toMainMenuDlg = toMenu;

            var notMax = Dialog("NotMaxLevelDlg", screen);
            Label("Warning", notMax, "This is not your last level. Playing it starts the game over from here, without your bonuses. Go on?");
            // StartOver sends DestroyPlayerData and KeepGame sends DontDestroyPlayerData.
            CaptionButton("StartOver", notMax, screen, "DestroyPlayerData", "Yes");
            CaptionButton("KeepGame", notMax, screen, "DontDestroyPlayerData", "No");
            map.notMaxLevelPanel = notMax;

            var noLevel = Dialog("NoLevelSelectedDlg", screen);
            Label("Message", noLevel, "Choose a level first.");
            CaptionButton("Ok", noLevel, screen, "CloseDlg", "OK");
            map.noLevelSelected = noLevel;
        }

        // ---------------------------------------------------------------- trophy and gifts rooms

        static readonly string[] TrophyNames =
        {
            "FiveTimesTothem", "Points250k", "Points500k", "Points1kk", "FinishedGame", "ThreeTimesOneColor",
            "FiveTimesOneColor", "Combo10PerMove", "Combo15PerMove", "AllGadgetsActive", "Left10s",
        };

        /// <summary>A trophy or gift: a TrophyImageButton whose child 0 is the TrophyBackground that flies in
        /// when it is newly won; hovering sends its description to the room (TrophyHover).</summary>
        static TrophyImageButton TrophyButton(string name, GameObject parent, GameObject room, TrophyHover.TrophyType type, string sprite)
        {
            var go = Obj(name, parent);
            var background = Obj("Background", go);
            Sprite("BackgroundImage", background, sprite + "_bg");
            Add<TrophyBackground>(background);
            Sprite("Image", go, sprite);
            // The collider sits on the button object itself, beside the Image child.
            Add<BoxCollider>(go);
            var button = Add<TrophyImageButton>(go);
            var hover = Add<TrophyHover>(go);
            // tType comes from the caller; receiver is the room root, where TrophyController or
            // GiftsController sits.
            hover.tType = type;
            hover.receiver = room;
            return button;
        }

        static void BuildTrophyRoom()
        {
            var screen = TrophyScreen;
            Add<UIPanel>(screen);
            var t = Add<TrophyController>(screen);
            TextureWidget("RoomBackground", screen, Picture("trophy_room", 1024, 768));

            // The older comment popup of the trophies (TrophyComment, names from the editor).
            var comment = Obj("TrophyComment", screen, false);
            // The two labels start empty and are shared by every trophy's TrophyComment.
            var commentName = Label("CommentName", comment);
            var commentText = Label("CommentDescription", comment);

            var shelf = Obj("Trophies", screen);
            // One slot per name, 11 in all.
            var buttons = new TrophyImageButton[TrophyNames.Length];
            // Each pass places one trophy, six per row and 160 apart from x −400, with rows 250
            // apart from y 150. i = 6 starts the second row at (−400, −100), and i = 10 sits at
            // (240, −100).
            for (int i = 0; i < TrophyNames.Length; i++)
            {
                // i is cast to TrophyHover.TrophyType here and to TrophyComment.TrophyCommentText
                // below, so TrophyNames has to follow the order of both enums. The sprite is
                // trophy(i+1): i = 0 gives trophy1.
                buttons[i] = TrophyButton(TrophyNames[i], shelf, screen, (TrophyHover.TrophyType)i, "trophy" + (i + 1));
                // Their places on the shelves (a trophy won during play flies there from the middle of the screen).
                buttons[i].transform.localPosition = new Vector3(-400f + (i % 6) * 160f, 150f - (i / 6) * 250f, 0f);
                var tc = Add<TrophyComment>(buttons[i].gameObject);
                tc.m_CommentText = (TrophyComment.TrophyCommentText)i;
                tc.m_Comment = comment;
                tc.m_NameLabel = commentName;
                tc.m_DescriptionLabel = commentText;
                // This fills the name field that matches the trophy's text key.
                SetTrophyCommentName(tc);
            }
            // The fields follow TrophyNames by index: buttons[0] is FiveTimesTothem and
            // buttons[10] is Left10s.
            t.FiveTimesTothem = buttons[0];
            t.Points250k = buttons[1];
            t.Points500k = buttons[2];
            t.Points1kk = buttons[3];
            t.FinishedGame = buttons[4];
            t.ThreeTimesOneColor = buttons[5];
            t.FiveTimesOneColor = buttons[6];
            t.Combo10PerMove = buttons[7];
            t.Combo15PerMove = buttons[8];
            t.AllGadgetsActive = buttons[9];
            t.Left10s = buttons[10];
            // Both arrays get one slot per trophy, all null here.
            t.t_name = new string[TrophyNames.Length];
            t.t_description = new string[TrophyNames.Length];

            t.nameLabel = Label("TrophyName", screen);
            t.descriptionLabel = Label("TrophyDescription", screen);
            // Back sends GoToMainMenu to the trophy screen root.
            CaptionButton("Back", screen, screen, "GoToMainMenu", "Back");
        }

        /// <summary>TrophyComment's name fields, as typed in the editor: the trophy's name in words.</summary>
        static void SetTrophyCommentName(TrophyComment tc)
        {
            // The field name is the enum value's name plus "Name": for Points250k it is
            // "Points250kName".
            string field = tc.m_CommentText + "Name";
            // Type.GetField(string) finds only public fields. When none matches it returns null
            // and nothing is set.
            var f = typeof(TrophyComment).GetField(field);
            // The stored value is the enum name split into words: "FiveTimesTothem" becomes "Five
            // Times Tothem".
            if (f != null) f.SetValue(tc, Words(tc.m_CommentText.ToString()));
        }

        static string Words(string camel)
        {
            var sb = new System.Text.StringBuilder();
            foreach (char ch in camel)
            {
                // A space goes before each upper-case letter except the first character. Digits
                // and lower case pass through, so "Combo10PerMove" becomes "Combo10 Per Move" and
                // "Left10s" stays as it is. An empty string gives an empty result.
                if (char.IsUpper(ch) && sb.Length > 0) sb.Append(' ');
                sb.Append(ch);
            }
            return sb.ToString();
        }

        static void BuildGiftsRoom()
        {
            var screen = GiftsScreen;
            Add<UIPanel>(screen);
            var g = Add<GiftsController>(screen);
            TextureWidget("RoomBackground", screen, Picture("gifts_room", 1024, 768));
            var shelf = Obj("Gifts", screen);
            // Nine gift buttons are built, Gift1 to Gift9 with sprites gift1 to gift9. Each index
            // is cast to TrophyHover.TrophyType, as in the trophy room.
            g.giftsButtons = new TrophyImageButton[9];
            for (int i = 0; i < 9; i++)
                g.giftsButtons[i] = TrophyButton("Gift" + (i + 1), shelf, screen, (TrophyHover.TrophyType)i, "gift" + (i + 1));
            g.nameLabel = Label("GiftsName", screen);
            g.descriptionLabel = Label("GiftsDescription", screen);
            // Back sends GoToMainMenu to the gifts screen root.
            CaptionButton("Back", screen, screen, "GoToMainMenu", "Back");
        }

        // ---------------------------------------------------------------- help, comics, continue, you lose, quit

        static void BuildHelp()
        {
            var screen = HelpScreen;
            Add<UIPanel>(screen);
            // HelpController gets no fields set here.
            Add<HelpController>(screen);
            TextureWidget("HelpImage", screen, Picture("help", 1024, 768));
            Label("HelpText", screen, "Swap two neighbouring jewels to line up three or more of one colour. Clear the golden cells to finish a level.");
            // Back sends LoadMainMenu to the help screen root.
            CaptionButton("Back", screen, screen, "LoadMainMenu", "Back");
        }

        static void BuildComics()
        {
            var screen = ComicsScreen;
            Add<UIPanel>(screen);
            var comics = Add<ComicsController>(screen);
            // Nine 1024×768 pictures, comics1 to comics9, are created. The widget starts on the
            // first and is held as comics.texture.
            comics.video = new Texture[9];
            for (int i = 0; i < 9; i++) comics.video[i] = Picture("comics" + (i + 1), 1024, 768);
            comics.texture = TextureWidget("ComicsImage", screen, comics.video[0]);
            // Skip sends LoadMapScreen to the comics screen.
            CaptionButton("Skip", screen, screen, "LoadMapScreen", "Skip");
        }

        static void BuildContinue()
        {
            var screen = ContinueScreen;
            Add<UIPanel>(screen);
            var c = Add<ContinueScreenController>(screen);
            Label("Title", screen, "Continue your adventure?");
            // The three labels start empty; ContinueScreenController fills them through these
            // fields.
            c.chapterName = Label("ChapterName", screen);
            c.maxChapterLevel = Label("MaxChapterLevel", screen);
            c.score = Label("Score", screen);
            CaptionButton("ContinueGame", screen, screen, "ContinueSavedGame", "Continue");
            CaptionButton("NewGame", screen, screen, "OpenBeginNewGameDlg", "New game");
            CaptionButton("MainMenu", screen, screen, "ReturnToMainMenu", "Main menu");

            // The new-game question starts inactive and is reached through m_NewGameDlgPanel.
            var dlg = Dialog("NewGameDlg", screen);
            Label("Question", dlg, "Begin a new game? Your saved game will be lost.");
            CaptionButton("Yes", dlg, screen, "BeginNewGame", "Yes");
            CaptionButton("No", dlg, screen, "CloseDlg", "No");
            c.m_NewGameDlgPanel = dlg;
        }

        static void BuildYouLose()
        {
            var screen = YouLoseScreen;
            Add<UIPanel>(screen);
            Add<YouLoseController>(screen);
            Label("YouLoseLabel", screen, "You lose");
            // Both buttons send their messages to YouLoseController on the screen root.
            CaptionButton("MainMenu", screen, screen, "LoadMainMenu", "Main menu");
            CaptionButton("Map", screen, screen, "LoadMap", "Map");
        }

        static void BuildQuit()
        {
            var screen = QuitScreen;
            Add<UIPanel>(screen);
            TextureWidget("QuitImage", screen, Picture("quit", 1024, 768));
            Label("QuitLabel", screen, "Thank you for playing Amazing Gifts!");
            // The Quit component is added after the image and the label exist, with no fields set.
            Add<Quit>(screen);
        }
    }
}
