// The play screen and the puzzle screen of Amazing Gifts, as the Unity scene held them (no Unity editor, no .unity
// file on this machine): built in code with the game's own components and their fields set.
//   BuildPlay()   -> root "LevelController" (LevelController; the level starts in its OnEnable), inactive
//   BuildPuzzle() -> root "PuzzleController" (PuzzleController; the puzzle starts in its OnEnable), inactive
// The GUI of each screen hangs under a panel placed behind the camera (z -500), as NGUI's own UI camera kept it
// apart: the board's mouse rays (Camera.main, looking along +z) meet only the board's colliders.
using UnityEngine;

namespace UnityPlayer
{
    public static partial class Scene
    {
        /// <summary>Bonus buttons in LevelController.bonusesButtons order (BonusesData.GetBonusInfo(i), Board.UseGadget(i)).</summary>
        public static readonly string[] BonusButtonNames = { "Axe", "Alarm", "Brush", "TNT", "Rocket", "ColorBomb", "Shuffle", "MeteorRain" };

        /// <summary>The tutorials (LevelController.ShowTutorial index), as its comments tell them.</summary>
        static readonly string[] PlayTutorialTexts =
        {
            "Swap two neighbouring jewels to line up three or more of a colour. The gold under them is your goal.",
            "Free all the gold cells to finish the level.",
            "The bonus level: turn the cards two at a time and find all the pairs.",
            "Look for the gadgets: bring them down to the bottom of the board to win them.",
            "Boxes break when you match jewels next to them.",
            "The axe: click a jewel or a box to break it.",
            "Holes: jewels fall through the holes in the board.",
            "The alarm clock gives you more time.",
            "The brush paints the jewels around the one you click in its colour.",
            "The TNT blows up the jewels around the one you click.",
            "The rocket takes a whole row or column.",
            "The colour bomb takes every jewel of the colour you click.",
            "The shuffle gives you new jewels.",
            "The meteor rain breaks jewels all over the board.",
            "A big hole in the board: the jewels fall past it.",
        };

        // ---------------------------------------------------------------- play screen

        static GameObject BuildPlay()
        {
            // Everything below is built under the inactive root, so LevelController is fully wired
            // before the root first becomes active.
            var root = Obj("LevelController", null, false);
            Add<UIPanel>(root);

            var background = Obj("BackgroundHolder", root);
            // The background holder sits at local z 10, further along the camera's +z view than
            // objects at z 0.
            background.transform.localPosition = new Vector3(0f, 0f, 10f);

            // Where the gold of a gold cell flies to (GoldenCell: FindWithTag("target")).
            var goldTarget = Obj("GoldTarget", root);
            goldTarget.tag = "target";
            goldTarget.transform.localPosition = new Vector3(-5.5f, 4.5f, 3.5f);
            // The particle system does not loop, so each play runs once.
            Add<ParticleSystem>(goldTarget).loop = false;
            Add<GoldTarget>(goldTarget);

            var frontCameraGo = Obj("FrontCamera", root);
            var frontCamera = Add<Camera>(frontCameraGo);
            // The front camera is created disabled, so it renders nothing until something enables
            // it.
            frontCamera.enabled = false;

            var endEffect = Obj("EndOfLevelEffect", root, false);
            var endPs = Add<ParticleSystem>(endEffect);
            // The end-of-level effect is an inactive, non-looping 2 s particle system that carries
            // DestroyParticles.
            endPs.loop = false;
            endPs.duration = 2f;
            Add<DestroyParticles>(endEffect);

            // Gadget.Die finds this panel by name and flies the won gadget over it to its bonus button.
            var gui = Panel("Panel (GUIfront)", root);
            gui.transform.localPosition = new Vector3(0f, 0f, -500f);

            // LevelController is added after the objects it refers to exist, then given them
            // through its fields.
            var lc = Add<LevelController>(root);
            lc.backgroundHolder = background.transform;
            lc.frontCamera = frontCamera;
            lc.endOfLevelEffect = endEffect;

            // ---- top bar
            lc.chapterLabel = Label("ChapterLabel", PlayHudBox("Level", gui, -400f, "Level"));
            // The HUD boxes sit at x −400, −150 and 100, at y 350. Score starts at "0" and lives
            // at "3".
            lc.scoreLable = Label("ScoreLabel", PlayHudBox("Score", gui, -150f, "Score"), "0");
            lc.livesLable = Label("LivesLabel", PlayHudBox("Lives", gui, 100f, "Lives"), "3");
            lc.timeBar = Sprite("TimeBar", gui, "time_bar");
            lc.timeBar.transform.localPosition = new Vector3(0f, 310f, 0f);
            // A fill amount of 1 shows the time bar full.
            lc.timeBar.fillAmount = 1f;
            var menu = Button("Menu", gui, root, "OpenPauseDlg");
            menu.transform.localPosition = new Vector3(450f, 350f, 0f);
            // The menu button also gets a UIImageButton with the menu sprites, held as menuButton.
            lc.menuButton = PlayImageButton(menu, "menu");

            // ---- bonus buttons (child 0 icon, 1 count, 2 sparkle) and their greyed look (shown when the count is 0)
            lc.bonusesButtons = new GameObject[BonusButtonNames.Length];
            lc.disabledBonus = new GameObject[BonusButtonNames.Length];
            for (int i = 0; i < BonusButtonNames.Length; i++)
            {
                // Positions step by 75 from x −460 at y −340: Axe is at −460 and MeteorRain (i =
                // 7) at 65. The greyed sprite and the live button share each position.
                var position = new Vector3(-460f + i * 75f, -340f, 0f);
                var off = Sprite(BonusButtonNames[i] + "Off", gui, PlayBonusSprites[i] + "_off").gameObject;
                off.transform.localPosition = position;
                Label(BonusButtonNames[i] + "Greyed", off, "0");
                lc.disabledBonus[i] = off;

                // Every bonus button sends the same "Bonus" message to the root.
                var b = Button(BonusButtonNames[i], gui, root, "Bonus");
                b.transform.localPosition = position;
                Sprite("Icon", b, PlayBonusSprites[i]);
                Label(BonusButtonNames[i] + "Count", b, "0");
                // The sparkle is an inactive, non-looping 1 s particle system.
                var sparkle = Obj("Sparkle", b, false);
                var ps = Add<ParticleSystem>(sparkle);
                ps.loop = false;
                ps.duration = 1f;
                lc.bonusesButtons[i] = b;
            }
            lc.addTimeValue = 30f;

            // ---- the tothem: rises with removed jewels, then drops a gadget that becomes a bonus
            var tothemGo = Obj("Tothem", gui);
            // The pole's object sits at (460, −610). The head at (460, 200) is a child of gui, not
            // of the tothem.
            tothemGo.transform.localPosition = new Vector3(460f, -610f, 0f);
            Sprite("TothemPole", tothemGo, "tothem");
            var signal = Sprite("TothemSignal", tothemGo, "tothem_signal");
            var head = Sprite("TothemHead", gui, "tothem_head").gameObject;
            head.transform.localPosition = new Vector3(460f, 200f, 0f);
            var gadgetGo = Obj("TothemGadget", gui);
            // A UISprite goes on the gadget object before TothemGadget is added.
            Add<UISprite>(gadgetGo);
            var tGadget = Add<TothemGadget>(gadgetGo);
            tGadget.lController = lc;
            tGadget.destroyedGadgetPref = playDestroyedGadgetPrefab;
            // Tothem is added last and given the gadget, the head and the signal.
            var tothem = Add<Tothem>(tothemGo);
            tothem.gadget = tGadget;
            tothem.tothemHead = head;
            tothem.tothemSignal = signal;
            lc.tothem = tothem;

            // ---- notifications, letter by letter
            var notification = Obj("NotificationPanel", gui);
            notification.transform.localPosition = new Vector3(0f, 100f, 0f);
            lc.notificationPanel = notification.transform;
            // The same notification letter prefab also goes to the puzzle screen's controller.
            lc.notifivationLetter = playNotificationLetter;
            lc.scorePref = playTripletScore;

            // ---- dialogs
            lc.pausePanel = PlayDialog("PausePanel", gui, "Pause");
            Button("Resume", lc.pausePanel, root, "ClosePauseDlg");
            Button("Options", lc.pausePanel, root, "OpenOptionsDlg");
            Button("Restart", lc.pausePanel, root, "OpenRestartDlg");
            Button("Map", lc.pausePanel, root, "LoadMapScreen");
            Button("Quit", lc.pausePanel, root, "OpenQuitDlg");

            // Each question's Yes and No buttons send the two function names given to
            // LevelController.
            lc.restartPanel = PlayQuestion("RestartPanel", gui, "Restart the level?", root, "RestartLevel", "CloseRestartDlg");
            lc.quitPanel = PlayQuestion("QuitPanel", gui, "Quit to the main menu?", root, "LoadMainMenu", "CloseQuitDlg");
            lc.optionsPanel = PlayOptionsPanel(gui, root);

            lc.trophyPanel = PlayTrophyPanel(gui, root);

            lc.giftsPanel = PlayDialog("GiftsPanel", gui, null);
            var gifts = Add<GiftsPanel>(lc.giftsPanel);
            gifts.nameLabel = Label("GiftName", lc.giftsPanel);
            gifts.descriptionLabel = Label("GiftDescription", lc.giftsPanel);
            // One gift sprite per chapter (LevelsPerChapter.Length, 9), all hidden after the loop.
            gifts.gifts = new GameObject[LevelsPerChapter.Length];
            for (int i = 0; i < gifts.gifts.Length; i++)
                gifts.gifts[i] = Sprite("Gift" + (i + 1), lc.giftsPanel, "gift" + (i + 1)).gameObject;
            foreach (var g in gifts.gifts) g.SetActive(false);
            Button("Ok", lc.giftsPanel, root, "CloseGiftsDlg");

            lc.endOfLevelPanel = PlayEndOfLevelPanel(gui, root);
            lc.endOfMiniGamePanel = PlayEndOfMiniGamePanel(gui, root, lc);

            // Tutorial i shows PlayTutorialTexts[i], so the order of that array is the tutorial
            // index. Each Ok button sends DisableTutorial.
            lc.tutorials = new GameObject[PlayTutorialTexts.Length];
            for (int i = 0; i < PlayTutorialTexts.Length; i++)
            {
                var t = PlayDialog("Tutorial" + i, gui, null);
                Label("TutorialText", t, PlayTutorialTexts[i]);
                Button("Ok", t, root, "DisableTutorial");
                lc.tutorials[i] = t;
            }

            lc.focusPausePanel = PlayDialog("FocusPausePanel", gui, "Paused");

            // ---- cursors (ChangeCursor: 0 axe, 1 brush, 2 TNT, 3 rocket, 4 colour bomb, 5 normal) and chapters
            string[] cursors = { "cursor_axe", "cursor_brush", "cursor_tnt", "cursor_rocket", "cursor_bomb", "cursor_normal" };
            lc.cursors = new Texture2D[cursors.Length];
            // Each cursor's index is its position in the array above.
            for (int i = 0; i < cursors.Length; i++) lc.cursors[i] = PlaySprite(cursors[i], 32, 32).texture;
            // Array.Clone makes a new array with the same elements, so the controller owns its
            // array but shares the boards and art objects.
            lc.chaptersBoards = (ChapterBoards[])playChapterBoards.Clone();
            lc.backgrounds = (GameObject[])playChapterArt.Clone();
            return root;
        }

        /// <summary>The trophy won during play: one picture per trophy (TrophyPanel.ActivateTrophy switches one on).</summary>
        static GameObject PlayTrophyPanel(GameObject gui, GameObject controller)
        {
            var panel = PlayDialog("TrophyPanel", gui, null);
            var trophy = Add<TrophyPanel>(panel);
            trophy.nameLabel = Label("TrophyName", panel);
            trophy.descriptionLabel = Label("TrophyDescription", panel);
            // Eleven pictures, trophy1 to trophy11, matching the trophy room's count and sprite
            // names; all start hidden.
            trophy.trophies = new GameObject[11];
            for (int i = 0; i < trophy.trophies.Length; i++)
                trophy.trophies[i] = Sprite("Trophy" + (i + 1), panel, "trophy" + (i + 1)).gameObject;
            foreach (var t in trophy.trophies) t.SetActive(false);
            Button("Ok", panel, controller, "CloseTrophyDlg");
            return panel;
        }

        static EndOfLevelPanel PlayEndOfLevelPanel(GameObject gui, GameObject controller)
        {
            var panel = PlayDialog("EndOfLevelPanel", gui, null);
            var end = Add<EndOfLevelPanel>(panel);
            // The level/chapter and best score labels stay visible from the start.
            end.levelChapterLabel = Label("LevelChapter", panel);
            end.bestScore = Label("BestScore", panel);
            // The figures show one after another (EndOfLevelPanel.ShowStats); hidden until then.
            end.levelScoreLable = PlayHiddenLabel("LevelScore", panel);
            end.longestChaineLabel = PlayHiddenLabel("LongestChain", panel);
            end.levelTimeLabel = PlayHiddenLabel("LevelTime", panel);
            end.bestComboLabel = PlayHiddenLabel("BestCombo", panel);
            end.bonusForTimeLabel = PlayHiddenLabel("TimeBonus", panel);
            end.totalScoreLabel = PlayHiddenLabel("TotalScore", panel);
            // Continue sends RestartLevel and Map sends LoadMapScreen.
            Button("Continue", panel, controller, "RestartLevel");
            Button("Map", panel, controller, "LoadMapScreen");
            return end;
        }

        static EndOfMiniGamePanel PlayEndOfMiniGamePanel(GameObject gui, GameObject controller, LevelController lc)
        {
            var panel = PlayDialog("EndOfMiniGamePanel", gui, null);
            var end = Add<EndOfMiniGamePanel>(panel);
            end.levelChapterLabel = Label("LevelChapter", panel);
            end.levelScoreLable = PlayHiddenLabel("LevelScore", panel);
            // The bonus sprite is created without a sprite name and starts hidden.
            end.bonusForLevelSprite = Sprite("Bonus", panel);
            end.bonusForLevelSprite.gameObject.SetActive(false);
            end.levelTimeLabel = PlayHiddenLabel("LevelTime", panel);
            end.totalScoreLabel = PlayHiddenLabel("TotalScore", panel);
            // sprites gets its own copy of PlayBonusSprites.
            end.sprites = (string[])PlayBonusSprites.Clone();
            end.lController = lc;
            Button("Continue", panel, controller, "LoadMapScreen");
            return end;
        }

        // ---------------------------------------------------------------- puzzle screen

        static GameObject BuildPuzzle()
        {
            // Like the play root, the puzzle root is created inactive and fully wired before it is
            // first enabled.
            var root = Obj("PuzzleController", null, false);
            Add<UIPanel>(root);
            var gui = Panel("Panel (GUI)", root);
            gui.transform.localPosition = new Vector3(0f, 0f, -500f);

            var pc = Add<PuzzleController>(root);
            pc.levelLabel = Label("LevelLabel", gui);
            pc.levelLabel.transform.localPosition = new Vector3(-400f, 350f, 0f);
            var menu = Button("Menu", gui, root, "OpenPauseDlg");
            menu.transform.localPosition = new Vector3(450f, 350f, 0f);
            pc.menuButton = PlayImageButton(menu, "menu");
            // Undo at (−100, −340) sends UndoMove, and Reset at (100, −340) sends ResetBoard.
            var undo = Button("Undo", gui, root, "UndoMove");
            undo.transform.localPosition = new Vector3(-100f, -340f, 0f);
            var reset = Button("Reset", gui, root, "ResetBoard");
            reset.transform.localPosition = new Vector3(100f, -340f, 0f);

            var notification = Obj("NotificationPanel", gui);
            notification.transform.localPosition = new Vector3(0f, 100f, 0f);
            pc.notificationPanel = notification.transform;
            pc.notifivationLetter = playNotificationLetter;

            // The puzzle's pause panel has three buttons: no Restart and no Map.
            pc.pausePanel = PlayDialog("PausePanel", gui, "Pause");
            Button("Resume", pc.pausePanel, root, "ClosePauseDlg");
            Button("Options", pc.pausePanel, root, "OpenOptionsDlg");
            Button("Quit", pc.pausePanel, root, "OpenQuitDlg");
            pc.quitPanel = PlayQuestion("QuitPanel", gui, "Quit to the main menu?", root, "LoadMainMenu", "CloseQuitDlg");
            pc.optionsPanel = PlayOptionsPanel(gui, root);
            pc.trophyPanel = PlayTrophyPanel(gui, root);
            pc.focusPausePanel = PlayDialog("FocusPausePanel", gui, "Paused");
            return root;
        }

        // ---------------------------------------------------------------- builders of this file

        /// <summary>A dialog (inactive): UIPanel (faded in and out by the controllers) with a title label.</summary>
        static GameObject PlayDialog(string name, GameObject parent, string title)
        {
            // Dialogs here always start inactive, whatever the caller wants.
            var d = Panel(name, parent, false);
            // A null title adds no label, as the gifts, trophy, end-of-level and tutorial panels
            // use.
            if (title != null) Label("Title", d, title);
            return d;
        }

        /// <summary>A question with Yes and No buttons sent to the controller.</summary>
        static GameObject PlayQuestion(string name, GameObject parent, string question, GameObject controller, string yes, string no)
        {
            var d = PlayDialog(name, parent, null);
            Label("Question", d, question);
            // Yes and No send the given function names to the controller.
            Button("Yes", d, controller, yes);
            Button("No", d, controller, no);
            return d;
        }

        /// <summary>A box of the top bar with its caption; the value label goes in it.</summary>
        static GameObject PlayHudBox(string name, GameObject gui, float x, string caption)
        {
            var box = Obj(name, gui);
            // Every HUD box sits at y 350; only x varies.
            box.transform.localPosition = new Vector3(x, 350f, 0f);
            Label(name + "Caption", box, caption);
            return box;
        }

        static UILabel PlayHiddenLabel(string name, GameObject parent)
        {
            var l = Label(name, parent);
            // The label is hidden right after it is created.
            l.gameObject.SetActive(false);
            return l;
        }

        static UIImageButton PlayImageButton(GameObject button, string sprite)
        {
            // The Image child is created first and becomes the button's target. Sprite names add
            // _hover, _pressed and _disabled to the base name.
            var image = Sprite("Image", button, sprite);
            var b = Add<UIImageButton>(button);
            b.target = image;
            b.normalSprite = sprite;
            b.hoverSprite = sprite + "_hover";
            b.pressedSprite = sprite + "_pressed";
            b.disabledSprite = sprite + "_disabled";
            return b;
        }

        /// <summary>The options of the pause menu: the settings dialog (SettingsDlg), closed with Ok through the
        /// controller's CloseOptionsDlg, which saves the settings.</summary>
        static GameObject PlayOptionsPanel(GameObject parent, GameObject controller)
        {
            var d = PlayDialog("OptionsPanel", parent, "Options");
            var s = Add<SettingsDlg>(d);
            // The controls are the same ones the main menu's settings dialog gets from
            // SettingsControls.
            SettingsControls(s, d);
            Button("Ok", d, controller, "CloseOptionsDlg");
            return d;
        }
    }
}
