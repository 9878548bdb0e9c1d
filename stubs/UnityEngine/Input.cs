// Stand-in for Unity's Input (no Unity on this machine): keys and mouse are set by the host (PressKey, SetMouseButton, mousePosition).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static readonly Queue<bool>[] s_MouseChanges = { new Queue<bool>(), new Queue<bool>(), new Queue<bool>() };
        static readonly bool[] s_MouseHeld = new bool[3];
        static readonly bool[] s_MouseDown = new bool[3];

        public static Vector3 mousePosition { get; set; }

        // Host: the key is down (GetKeyDown, anyKeyDown) during the next frame only.
        public static void PressKey(KeyCode key)
        {
            s_PendingKeys.Add(key);
        }

        // Host: the button is held from the next frame until released; each change shows in one frame of its own.
        public static void SetMouseButton(int button, bool held)
        {
            s_MouseChanges[button].Enqueue(held);
        }

        public static bool GetKeyDown(KeyCode key) { return s_Keys.Contains(key); }

        public static bool anyKeyDown
        {
            get { return s_Keys.Count > 0 || s_MouseDown[0] || s_MouseDown[1] || s_MouseDown[2]; }
        }

        public static bool GetMouseButton(int button) { return s_MouseHeld[button]; }

        internal static void BeginFrame()
        {
            s_Keys.Clear();
            s_Keys.UnionWith(s_PendingKeys);
            s_PendingKeys.Clear();
            for (int i = 0; i < 3; i++)
            {
                s_MouseDown[i] = false;
                while (s_MouseChanges[i].Count > 0)
                {
                    bool held = s_MouseChanges[i].Dequeue();
                    if (held == s_MouseHeld[i]) continue;
                    s_MouseDown[i] = held;
                    s_MouseHeld[i] = held;
                    break;
                }
            }
        }

        internal static void EndFrame()
        {
            s_Keys.Clear();
            for (int i = 0; i < 3; i++) s_MouseDown[i] = false;
        }

        internal static void Reset()
        {
            s_PendingKeys.Clear();
            s_Keys.Clear();
            for (int i = 0; i < 3; i++)
            {
                s_MouseChanges[i].Clear();
                s_MouseHeld[i] = s_MouseDown[i] = false;
            }
            mousePosition = Vector3.zero;
        }
    }

    // Unity's key codes (the values are Unity's), those the game and the host name.
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
    }
}
