// Host example: plays the Unity player's part (no Unity on this machine). It builds the game's one scene in code
// (Scene.Build), runs the frame loop and reads typed commands from standard input, one a line:
//   wait N | key KEYNAME | click NAME | hover NAME on/off | type NAME TEXT | check NAME on/off | slide NAME VALUE |
//   tap X Y [DX DY] | focus on/off | show | quit    (lines starting with '#' and empty lines are skipped)
// `focus off`/`focus on`: the window loses/regains focus (Unity sends OnApplicationFocus to every active object).
// NAME is the name of an active GameObject, or a path "Parent/Child" (the last path parts are enough); `click` also
// takes the text of a label on a button (e.g. a player's name in the choose-player list), and the mouse goes to the
// button (off the board). `tap X Y` clicks board cell X Y in its middle; DX DY (fractions of a cell, -0.5..0.5) click
// off the middle: an armed rocket takes the row when the click falls left or right of the middle, else the column.
// Options: --cheat (MainGameController.cheat = true, as a developer build), --seed N (Random.InitState(N)).
// Debug.Log lines and exceptions (Host.Log) go to stderr; the commands' output to stdout.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace UnityPlayer
{
    public static class Program
    {
        const float FrameTime = 0.02f;

        public static int Main(string[] args)
        {
            bool cheat = false;
            int? seed = null;
            for (int i = 0; i < args.Length; i++)
            {
                // A --seed with no value or a non-integer value falls through to the usage error,
                // as does any other argument.
                if (args[i] == "--cheat") cheat = true;
                else if (args[i] == "--seed" && i + 1 < args.Length && int.TryParse(args[++i], NumberStyles.Integer, CultureInfo.InvariantCulture, out int n)) seed = n;
                else
                {
                    Console.Error.WriteLine("usage: UnityPlayer [--cheat] [--seed N]  (commands on stdin)");
                    return 2;
                }
            }

            // The game keeps its profiles under Environment.SpecialFolder.MyDocuments, which .NET on Linux gives
            // only when $HOME/Documents exists.
            string home = Environment.GetEnvironmentVariable("HOME");
            if (string.IsNullOrEmpty(home)) home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            Directory.CreateDirectory(Path.Combine(home, "Documents"));

            // The game folder: where the build copies AG_Data/, Data/, splash/ (next to this exe).
            Directory.SetCurrentDirectory(AppContext.BaseDirectory);

            // UTF-8 with no byte order mark at the head of stdout.
            Console.OutputEncoding = new UTF8Encoding(false);
            Host.Log = Console.Error;
            // The seed and the cheat flag are set before the scene is built, so the scene's
            // scripts run under them from their first frame.
            Host.Reset();
            if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
            MainGameController.cheat = cheat;
            Host.LoadScene(Scene.Build);
            // One frame runs before the first command, so the scene's objects have started.
            Host.Frame(FrameTime);

            var player = new Player(Console.Out);
            string line;
            while (!Host.QuitRequested && (line = Console.In.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                // Each command is echoed, so its output on stdout follows it.
                Console.Out.WriteLine("> " + line);
                // Matched exactly after Trim. "QUIT" reaches Player.Run and fails as an unknown
                // command.
                if (line == "quit") break;
                try
                {
                    player.Run(line);
                }
                catch (CommandError e)
                {
                    Console.Out.WriteLine("  ! " + e.Message);
                    // A failed command still advances one frame, so time moves on after every
                    // command.
                    Host.Frame(FrameTime);
                }
                Console.Out.Flush();
            }
            // Printed only when the game asked to quit, not after the quit command.
            if (Host.QuitRequested) Console.Out.WriteLine("Application.Quit");
            Console.Out.Flush();
            return 0;
        }
    }

    public class CommandError : Exception
    {
        public CommandError(string message) : base(message) { }
    }

    /// <summary>Runs the typed commands against the running scene (used by Program; tests may use it too).</summary>
    public class Player
    {
        const float FrameTime = 0.02f;
        readonly TextWriter output;

        public Player(TextWriter output)
        {
            this.output = output;
        }

        public void Run(string line)
        {
            // A null separator splits on any whitespace, and runs of spaces count once. Run needs
            // a non-blank line: with no words, parts[0] throws.
            string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            string cmd = parts[0].ToLowerInvariant();
            switch (cmd)
            {
                case "wait":
                    Need(parts, 2, "wait SECONDS");
                    float seconds = ParseFloat(parts[1]);
                    // Every wait runs one frame first, then the rest in frame steps. "wait 1" is
                    // one 0.02 frame plus Run(0.98); "wait 0" or a negative value is only the one
                    // frame.
                    Host.Frame(FrameTime);
                    if (seconds > FrameTime) Host.Run(seconds - FrameTime, FrameTime);
                    break;
                case "key":
                    Need(parts, 2, "key KEYNAME");
                    KeyCode key;
                    // Case is ignored, and the enum's numeric value is accepted too.
                    if (!Enum.TryParse(parts[1], true, out key)) throw new CommandError("no key " + parts[1]);
                    Input.PressKey(key);
                    Host.Frame(FrameTime);
                    break;
                case "click":
                    Need(parts, 2, "click NAME");
                    Click(Rest(line, 1));
                    break;
                case "hover":
                    Need(parts, 3, "hover NAME on/off");
                    {
                        // The last word is on/off and everything between the command and it is the
                        // name, so names may hold spaces.
                        bool on = ParseOnOff(parts[parts.Length - 1]);
                        GameObject go = Find(RestBeforeLast(line, 1));
                        Collider col = go.GetComponent<Collider>();
                        // Hover-off is always sent, even to a disabled collider.
                        if (on && col != null && !col.enabled)
                            output.WriteLine("  (" + go.name + " is disabled)");   // NGUI hovers only enabled colliders
                        else
                            go.SendMessage("OnHover", on, SendMessageOptions.DontRequireReceiver);
                        Host.Frame(FrameTime);
                    }
                    break;
                case "type":
                    Need(parts, 2, "type NAME TEXT");
                    {
                        GameObject go = Find(parts[1]);
                        UIInput input = go.GetComponent<UIInput>() ?? go.GetComponentInChildren<UIInput>();
                        if (input == null) throw new CommandError(parts[1] + " is no input field");
                        input.selected = true;
                        // The name is only the second word here, so it cannot hold spaces. With no
                        // text the field is cleared.
                        input.text = parts.Length > 2 ? Rest(line, 2) : "";
                        Host.Frame(FrameTime);
                    }
                    break;
                case "check":
                    Need(parts, 3, "check NAME on/off");
                    {
                        GameObject go = Find(RestBeforeLast(line, 1));
                        UICheckbox box = go.GetComponent<UICheckbox>() ?? go.GetComponentInChildren<UICheckbox>();
                        if (box == null) throw new CommandError(go.name + " is no checkbox");
                        box.isChecked = ParseOnOff(parts[parts.Length - 1]);
                        Host.Frame(FrameTime);
                    }
                    break;
                case "slide":
                    Need(parts, 3, "slide NAME VALUE");
                    {
                        GameObject go = Find(RestBeforeLast(line, 1));
                        UISlider slider = go.GetComponent<UISlider>() ?? go.GetComponentInChildren<UISlider>();
                        if (slider == null) throw new CommandError(go.name + " is no slider");
                        // Example: "slide NAME 1.5" sets 1, and -0.2 sets 0.
                        slider.sliderValue = Mathf.Clamp01(ParseFloat(parts[parts.Length - 1]));
                        Host.Frame(FrameTime);
                    }
                    break;
                case "tap":
                    Need(parts, 3, "tap X Y [DX DY]");
                    // DX and DY are used only when both are given; a lone DX is ignored.
                    Tap(ParseInt(parts[1]), ParseInt(parts[2]), parts.Length > 4 ? ParseFloat(parts[3]) : 0f, parts.Length > 4 ? ParseFloat(parts[4]) : 0f);
                    break;
                case "focus":
                    Need(parts, 2, "focus on/off");
                    {
                        bool focus = ParseOnOff(parts[1]);
                        // The object list is taken once before sending, so objects that a handler
                        // switches on do not get the message.
                        foreach (GameObject go in ActiveObjects())
                            go.SendMessage("OnApplicationFocus", focus, SendMessageOptions.DontRequireReceiver);
                        Host.Frame(FrameTime);
                    }
                    break;
                case "show":
                    Screen(output);
                    Host.Frame(FrameTime);
                    break;
                default:
                    throw new CommandError("unknown command (wait N | key KEY | click NAME | hover NAME on/off | type NAME TEXT | check NAME on/off | slide NAME VALUE | tap X Y [DX DY] | focus on/off | show | quit)");
            }
        }

        // ------------------------------------------------------------------ commands

        /// <summary>What NGUI's UICamera sends to the object under the mouse on a click: press, release, click.
        /// A disabled collider gets nothing, as in NGUI.</summary>
        public void Click(string name)
        {
            GameObject go = FindClickable(name);
            Collider col = go.GetComponent<Collider>();
            // A disabled collider gets no messages, but one frame still passes.
            if (col != null && !col.enabled)
            {
                output.WriteLine("  (" + go.name + " is disabled)");
                Host.Frame(FrameTime);
                return;
            }
            // The mouse is on the button: NGUI's UI camera puts a GUI object's position in pixels from the screen's
            // middle (the board's rays there meet no board item for a button off the board, e.g. a bonus button).
            Vector3 at = go.transform.position;
            // Worked example: on an 800x600 screen, a button at (100, -50) puts the mouse at (500,
            // 250).
            Input.mousePosition = new Vector3(UnityEngine.Screen.width / 2f + at.x, UnityEngine.Screen.height / 2f + at.y, 0f);
            go.SendMessage("OnHover", true, SendMessageOptions.DontRequireReceiver);
            // Press down, press up, then click, in the order NGUI sends them.
            go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
            go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            // The click may have destroyed or hidden the button. Unity's == reports a destroyed
            // object as null, so hover-off is sent only to a button that is still shown.
            if (go != null && go.activeInHierarchy)
                go.SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
            Host.Frame(FrameTime);
        }

        /// <summary>A click on board cell (x, y), counted from the bottom-left, at (dx, dy) cells from its middle: the
        /// mouse goes to the cell, the left button is held for one frame, then released.</summary>
        public void Tap(int x, int y, float dx = 0f, float dy = 0f)
        {
            Camera cam = Camera.main;
            if (cam == null) throw new CommandError("no main camera");
            Vector3? world = CellPosition(x, y, dx, dy);
            if (world == null) throw new CommandError("no board cell " + x + " " + y);
            Vector3 screen = cam.WorldToScreenPoint(world.Value);
            Input.mousePosition = new Vector3(screen.x, screen.y, 0f);
            // The button stays down through one frame and is released in the next, so the game
            // sees the press and the release in different frames. A tap takes two frames.
            Input.SetMouseButton(0, true);
            Host.Frame(FrameTime);
            Input.SetMouseButton(0, false);
            Host.Frame(FrameTime);
        }

        static Vector3? CellPosition(int x, int y, float dx, float dy)
        {
            // Indices are [layer, x, y]. Board's map is used first, and PuzzleBoard's only when
            // Board has none.
            GameObject[,,] map = Board.boardItemsMapPosition ?? PuzzleBoard.boardItemsMapPosition;
            if (map != null)
            {
                if (x < 0 || y < 0 || x >= map.GetLength(1) || y >= map.GetLength(2)) return null;
                // The first layer with an item in that cell decides the position.
                for (int layer = 0; layer < map.GetLength(0); layer++)
                {
                    GameObject item = map[layer, x, y];
                    if (item != null && item.transform.parent != null)
                        return item.transform.parent.TransformPoint(new Vector3(x + dx, y + dy, item.transform.localPosition.z));
                }
                return null;
            }
            MiniGameBoard memory = UnityEngine.Object.FindObjectOfType<MiniGameBoard>();
            if (memory != null && memory.cardsMapPosition != null)
            {
                if (x < 0 || y < 0 || x >= memory.cardsMapPosition.GetLength(0) || y >= memory.cardsMapPosition.GetLength(1)) return null;
                Card card = memory.cardsMapPosition[x, y];
                // On the memory board the card's own centre is used, and DX DY are ignored.
                return card != null ? card.transform.position : (Vector3?)null;
            }
            return null;
        }

        // ------------------------------------------------------------------ finding objects

        /// <summary>Active scene objects in hierarchy order (roots in creation order, then depth first).</summary>
        public static List<GameObject> ActiveObjects()
        {
            var result = new List<GameObject>();
            foreach (Transform root in Roots())
                Walk(root, result);
            return result;
        }

        static IEnumerable<Transform> Roots()
        {
            var seen = new HashSet<Transform>();
            // FindObjectsOfType returns only active objects, and many share one root, so the set
            // keeps each root once.
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
            {
                Transform r = t.root;
                if (seen.Add(r)) yield return r;
            }
        }

        static void Walk(Transform t, List<GameObject> result)
        {
            // An inactive object hides its whole subtree.
            if (!t.gameObject.activeInHierarchy) return;
            result.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++) Walk(t.GetChild(i), result);
        }

        static string PathOf(Transform t)
        {
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        static bool PathMatches(GameObject go, string[] names)
        {
            Transform t = go.transform;
            // Names are matched from the last one up through the parents. "Panel/OK" matches any
            // OK whose parent is Panel, at any depth.
            for (int i = names.Length - 1; i >= 0; i--)
            {
                if (t == null || t.name != names[i]) return false;
                t = t.parent;
            }
            return true;
        }

        /// <summary>The active object with that name (or path tail). Several: the last in hierarchy order
        /// (the one drawn on top: dialogs come after their screens).</summary>
        public static GameObject Find(string name)
        {
            GameObject go = TryFind(name);
            if (go == null) throw new CommandError("no active object named " + name);
            return go;
        }

        static GameObject TryFind(string name)
        {
            string[] names = name.Split('/');
            List<GameObject> found = ActiveObjects().Where(g => PathMatches(g, names)).ToList();
            if (found.Count == 0) return null;
            // Among several matches, those that take clicks win. The last in hierarchy order is
            // returned.
            if (found.Count > 1)
            {
                // Prefer ones that take clicks.
                List<GameObject> clickable = found.Where(IsButton).ToList();
                if (clickable.Count > 0) found = clickable;
            }
            return found[found.Count - 1];
        }

        static GameObject FindClickable(string name)
        {
            GameObject go = TryFind(name);
            // An object name wins over a label text that is the same.
            if (go != null) return go;
            // A button showing that text (e.g. a player's name in the list).
            foreach (GameObject g in ActiveObjects())
            {
                UILabel label = g.GetComponent<UILabel>();
                if (label == null || label.text != name) continue;
                // The label's object or its nearest ancestor that takes clicks. The first matching
                // label in hierarchy order with such an object wins.
                for (Transform t = g.transform; t != null; t = t.parent)
                    if (IsButton(t.gameObject)) return t.gameObject;
            }
            throw new CommandError("no active object named " + name);
        }

        // ------------------------------------------------------------------ show

        static readonly string[] BoardTags = { "jewel", "rock", "gadget", "border", "background", "card", "dummy" };
        static readonly string[] ClickHandlers = { "OnClick", "OnPress", "OnHover" };

        /// <summary>Takes clicks: a collider with an NGUI button/checkbox/slider or a script that handles clicks.</summary>
        static bool IsButton(GameObject go)
        {
            if (go.GetComponent<Collider>() == null) return false;
            // Board items carry colliders too; these tags keep them out of the button list.
            if (Array.IndexOf(BoardTags, go.tag) >= 0) return false;
            if (go.GetComponent<UIButton>() != null || go.GetComponent<UIButtonMessage>() != null ||
                go.GetComponent<UIImageButton>() != null || go.GetComponent<UICheckbox>() != null || go.GetComponent<UISlider>() != null)
                return true;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                Type type = mb.GetType();
                // Unity's own components are skipped; only game scripts are checked for click
                // handlers.
                if (type.Assembly == typeof(GameObject).Assembly) continue;
                foreach (string h in ClickHandlers)
                    if (type.GetMethod(h, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
                        return true;
            }
            return false;
        }

        /// <summary>A list item or map level that is the chosen one.</summary>
        static bool IsSelected(GameObject go)
        {
            PlayerListItem item = go.GetComponent<PlayerListItem>();
            MapImageButton level = go.GetComponent<MapImageButton>();
            return (item != null && item.isSelected) || (level != null && level.isActive);
        }

        static bool IsDisabled(GameObject go)
        {
            Collider col = go.GetComponent<Collider>();
            UIButton button = go.GetComponent<UIButton>();
            UIImageButton image = go.GetComponent<UIImageButton>();
            TrophyImageButton trophy = go.GetComponent<TrophyImageButton>();
            MapImageButton level = go.GetComponent<MapImageButton>();
            return (col != null && !col.enabled) || (button != null && !button.isEnabled) || (image != null && !image.isEnabled)
                || (trophy != null && !trophy.isEnabled) || (level != null && !level.isEnabled);
        }

        /// <summary>Prints the current screen: labels, buttons, checkboxes, sliders, inputs, and the board if any.</summary>
        public static void Screen(TextWriter w)
        {
            MainGameController game = MainGameController.Instance;
            string screen = game != null && game.currentScene != null ? game.currentScene.name : "-";
            w.WriteLine("screen: " + screen);
            if (Cursor.texture != null) w.WriteLine("cursor: " + Cursor.texture.name);

            List<GameObject> objects = ActiveObjects();
            w.WriteLine("labels:");
            // One line a label; the labels of one list item (a clone) on one line; a run of one-letter labels
            // (a notification's letters, one object each) joined into one word.
            string lastName = null, lastText = null, lastPiece = null;
            Transform lastParent = null;
            foreach (GameObject go in objects)
            {
                UILabel label = go.GetComponent<UILabel>();
                if (label == null || !label.enabled || string.IsNullOrEmpty(label.text)) continue;
                string text = label.text.Replace("\r", "").Replace("\n", "\\n");
                Transform parent = go.transform.parent;
                // A label whose parent is named "(Clone)" belongs to a list item. Consecutive
                // labels of one item share one line, joined by " | ", under the clone's name.
                bool isItem = parent != null && parent.name.EndsWith("(Clone)");
                bool sameItem = isItem && parent == lastParent;
                // Consecutive labels with the same object name under the same non-item parent are
                // run together with no separator.
                bool sameRun = lastParent != null && parent == lastParent && go.name == lastName && !isItem;
                // Single characters following a single character are run into one word, e.g. "W",
                // "I", "N" become "Letter: WIN". The parent may also be a same-named sibling under
                // the same grandparent.
                bool letters = text.Length == 1 && lastPiece != null && lastPiece.Length == 1 && lastParent != null && parent != null && go.name == lastName &&
                    (parent == lastParent || (parent.name == lastParent.name && parent.parent == lastParent.parent));
                if (lastText != null && (sameItem || sameRun || letters))
                {
                    // The " | " separator goes only between pieces of one item. Letter runs and
                    // same-name runs join with nothing between them.
                    lastText += sameItem && !letters ? " | " + text : text;
                }
                else
                {
                    if (lastText != null) w.WriteLine("  " + lastText);
                    lastText = (isItem ? parent.name : go.name) + ": " + text;
                }
                lastName = go.name;
                lastParent = parent;
                lastPiece = text;
            }
            if (lastText != null) w.WriteLine("  " + lastText);
            var buttons = new List<string>();
            var inputs = new List<string>();
            foreach (GameObject go in objects)
            {
                UIInput input = go.GetComponent<UIInput>();
                // Inputs are listed whether they take clicks or not.
                if (input != null) inputs.Add(go.name + "=\"" + input.text + "\"");
                if (!IsButton(go)) continue;
                string s = go.name;
                UICheckbox box = go.GetComponent<UICheckbox>();
                UISlider slider = go.GetComponent<UISlider>();
                if (box != null) s += box.isChecked ? "[x]" : "[ ]";
                if (slider != null) s += "=" + slider.sliderValue.ToString("0.00", CultureInfo.InvariantCulture);
                if (go.name.EndsWith("(Clone)"))
                {
                    // A list item: show what it says.
                    UILabel caption = go.GetComponentInChildren<UILabel>();
                    if (caption != null && !string.IsNullOrEmpty(caption.text)) s += "\"" + caption.text + "\"";
                }
                if (IsSelected(go)) s += "(selected)";
                if (IsDisabled(go)) s += "(disabled)";
                buttons.Add(s);
            }
            w.WriteLine("buttons: " + string.Join(" ", buttons));
            if (inputs.Count > 0) w.WriteLine("inputs: " + string.Join(" ", inputs));
            // Bars that are not full (e.g. the level's time bar: the time left).
            var bars = objects.Select(g => g.GetComponent<UISprite>()).Where(s => s != null && s.fillAmount < 1f)
                .Select(s => s.gameObject.name + "=" + s.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)).ToList();
            if (bars.Count > 0) w.WriteLine("bars: " + string.Join(" ", bars));
            // The level's tothem (from chapter 2): how far up it stands (at the top it drops its gadget) and what it holds.
            Tothem tothem = UnityEngine.Object.FindObjectOfType<Tothem>();
            if (tothem != null)
            {
                // Worked example: localPosition.y -610 gives 0% and 125 gives 100%, and -242.5
                // gives (367.5 / 735) = 50%. Values outside that span are clamped.
                float up = Mathf.Clamp01((tothem.transform.localPosition.y + 610f) / 735f);
                UISprite held = tothem.gadget != null && tothem.gadget.gameObject.activeInHierarchy ? tothem.gadget.GetComponent<UISprite>() : null;
                w.WriteLine("tothem: " + Mathf.RoundToInt(up * 100f) + "% up" + (held != null ? ", holds " + held.spriteName : ""));
            }
            PrintBoard(w);
        }

        // ------------------------------------------------------------------ boards

        static readonly (string word, char letter)[] Colours =
        {
            ("red", 'R'), ("green", 'G'), ("blue", 'B'), ("yellow", 'Y'), ("purple", 'P'), ("violet", 'V'),
            ("orange", 'O'), ("white", 'W'), ("pink", 'K'), ("cyan", 'C'), ("brown", 'N'), ("black", 'L'),
        };

        /// <summary>One letter per jewel texture: the colour named in the texture's name, else its first free letter.</summary>
        static char Letter(string textureName, Dictionary<string, char> legend)
        {
            // A missing texture shows '?' and is not stored in the legend.
            if (textureName == null) return '?';
            char c;
            if (legend.TryGetValue(textureName, out c)) return c;
            string lower = textureName.ToLowerInvariant();
            // A colour letter is taken only if no other texture has it yet. Otherwise the first
            // free letter or digit of the name is used, then A to Z. For example, "jewel_red" gets
            // R, and a later "red_dark" gets E.
            var used = new HashSet<char>(legend.Values);
            c = '\0';
            foreach (var col in Colours)
                if (lower.Contains(col.word) && !used.Contains(col.letter)) { c = col.letter; break; }
            if (c == '\0')
                foreach (char ch in textureName.ToUpperInvariant().Where(char.IsLetterOrDigit).Concat("ABCDEFGHIJKLMNOPQRSTUVWXYZ"))
                    if (!used.Contains(ch)) { c = ch; break; }
            legend[textureName] = c;
            return c;
        }

        static string TextureName(Renderer r)
        {
            if (r == null) return null;
            Material m = r.sharedMaterial;
            Texture t = m != null ? m.mainTexture : null;
            return t != null ? t.name : null;
        }

        static void PrintBoard(TextWriter w)
        {
            GameObject[,,] map = Board.boardItemsMapPosition;
            string kind = "board";
            if (map == null) { map = PuzzleBoard.boardItemsMapPosition; kind = "puzzle board"; }
            if (map != null)
            {
                PrintItemsBoard(w, map, kind);
                return;
            }
            MiniGameBoard memory = UnityEngine.Object.FindObjectOfType<MiniGameBoard>();
            if (memory != null && memory.cardsMapPosition != null)
                PrintMemoryBoard(w, memory);
        }

        // Each cell: two characters, the item (jewel colour letter, lower case when frozen; # rock, * gadget,
        // = border, . empty cell, blank: no cell) and the gold layer (g gold, w wood, blank none).
        static void PrintItemsBoard(TextWriter w, GameObject[,,] map, string kind)
        {
            int sx = map.GetLength(1), sy = map.GetLength(2);
            var legend = new Dictionary<string, char>();
            var hints = new List<string>();
            w.WriteLine(kind + " " + sx + "x" + sy + " (top row first; # rock, * gadget, = border, . empty, gold layer: g gold, w wood; lower case: frozen):");
            for (int y = sy - 1; y >= 0; y--)
            {
                var sb = new StringBuilder();
                sb.Append(y.ToString().PadLeft(3)).Append(' ');
                for (int x = 0; x < sx; x++)
                {
                    GameObject item = map[0, x, y];
                    GameObject gold = map.GetLength(0) > 1 && kind == "board" ? map[1, x, y] : null;   // puzzles have no gold (PuzzleBoard puts its jewels on layer 1 too)
                    GameObject back = map.GetLength(0) > 2 ? map[2, x, y] : null;
                    char c;
                    // '.' marks a board cell with nothing on it, and a blank marks no cell at all.
                    if (item == null) c = back != null ? '.' : ' ';
                    else
                    {
                        switch (item.tag)
                        {
                            case "jewel":
                                {
                                    Jewel j = item.GetComponent<Jewel>();
                                    c = Letter(j != null ? TextureName(j.jTexture) : null, legend);
                                    // Any state whose name starts with FROZEN.
                                    if (j != null && j.state.ToString().StartsWith("FROZEN")) c = char.ToLowerInvariant(c);
                                    if (j != null && j.showHint) hints.Add(x + "," + y);
                                }
                                break;
                            case "rock": c = '#'; break;
                            case "gadget": c = '*'; break;
                            case "border": c = '='; break;
                            default: c = back != null ? '.' : ' '; break;
                        }
                    }
                    char g = ' ';
                    if (gold != null)
                    {
                        GoldenCell gc = gold.GetComponent<GoldenCell>();
                        // An object on the gold layer with no GoldenCell shows as gold.
                        g = gc == null ? 'g' : gc.state == GoldenCell.GState.WOOD ? 'w' : 'g';
                    }
                    sb.Append(c).Append(g);
                }
                // TrimEnd drops the blanks left by missing cells on the right.
                w.WriteLine(sb.ToString().TrimEnd());
            }
            var cols = new StringBuilder("    ");
            // Column digits wrap at ten, so column 12 shows 2. Each label lines up with a
            // two-character cell.
            for (int x = 0; x < sx; x++) cols.Append((x % 10).ToString()).Append(' ');
            w.WriteLine(cols.ToString().TrimEnd());
            if (legend.Count > 0)
                w.WriteLine("jewels: " + string.Join(" ", legend.OrderBy(p => p.Value).Select(p => p.Value + "=" + p.Key)));
            if (hints.Count > 0) w.WriteLine("hint: " + string.Join(" ", hints));
        }

        // Each card: its colour letter when faced or matched (upper case matched, lower case faced), '?' face down.
        static void PrintMemoryBoard(TextWriter w, MiniGameBoard memory)
        {
            Card[,] cards = memory.cardsMapPosition;
            int sx = cards.GetLength(0), sy = cards.GetLength(1);
            var legend = new Dictionary<string, char>();
            w.WriteLine("memory board " + sx + "x" + sy + " (top row first; ? face down, lower case: faced, upper case: matched):");
            for (int y = sy - 1; y >= 0; y--)
            {
                var sb = new StringBuilder();
                sb.Append(y.ToString().PadLeft(3)).Append(' ');
                for (int x = 0; x < sx; x++)
                {
                    Card card = cards[x, y];
                    char c;
                    if (card == null) c = ' ';
                    else if (card.matched) c = Letter(CardColour(card), legend);
                    else if (card.faced) c = char.ToLowerInvariant(Letter(CardColour(card), legend));
                    else c = '?';
                    // One character and a space, so columns line up as on the items board.
                    sb.Append(c).Append(' ');
                }
                w.WriteLine(sb.ToString().TrimEnd());
            }
            if (legend.Count > 0)
                w.WriteLine("cards: " + string.Join(" ", legend.OrderBy(p => p.Value).Select(p => p.Value + "=" + p.Key)));
        }

        static string CardColour(Card card)
        {
            object colour = card.color;
            if (colour == null) return null;
            // Unity objects are named by their name, anything else by ToString.
            if (colour is UnityEngine.Object o) return o.name;
            return colour.ToString();
        }

        // ------------------------------------------------------------------ parsing

        static void Need(string[] parts, int n, string usage)
        {
            if (parts.Length < n) throw new CommandError("usage: " + usage);
        }

        /// <summary>
        /// Drops the first skipWords words and keeps the spacing inside the rest. For example,
        /// Rest("type Name  a  b", 2) is "a  b".
        /// </summary>
        static string Rest(string line, int skipWords)
        {
            string s = line.Trim();
            for (int i = 0; i < skipWords; i++)
            {
                int sp = s.IndexOfAny(new[] { ' ', '\t' });
                s = sp < 0 ? "" : s.Substring(sp + 1).TrimStart();
            }
            return s;
        }

        static string RestBeforeLast(string line, int skipWords)
        {
            // For example, "hover Main Menu/Play on" gives "Main Menu/Play".
            string s = Rest(line, skipWords).TrimEnd();
            int sp = s.LastIndexOfAny(new[] { ' ', '\t' });
            return sp < 0 ? s : s.Substring(0, sp).TrimEnd();
        }

        static bool ParseOnOff(string s)
        {
            switch (s.ToLowerInvariant())
            {
                case "on": case "true": case "1": case "yes": return true;
                case "off": case "false": case "0": case "no": return false;
            }
            throw new CommandError("expected on or off, not " + s);
        }

        static float ParseFloat(string s)
        {
            float v;
            // Invariant culture, so "0.5" parses and "0,5" does not.
            if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v)) throw new CommandError("not a number: " + s);
            return v;
        }

        static int ParseInt(string s)
        {
            int v;
            if (!int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v)) throw new CommandError("not a whole number: " + s);
            return v;
        }
    }
}
