// Stand-in for Unity's Screen, Cursor and GUI (no Unity on this machine): no window; the sizes and settings are kept.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1024;
        public static int height { get; private set; } = 768;
        public static bool fullScreen { get; set; }

        // The resolutions of the (imagined) monitor, smallest first as Unity lists them.
        public static Resolution[] resolutions
        {
            get
            {
                return new[]
                {
                    new Resolution { width = 800, height = 600 },
                    new Resolution { width = 1024, height = 768 },
                    new Resolution { width = 1280, height = 1024 },
                };
            }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void Reset()
        {
            SetResolution(1024, 768, false);
        }
    }

    public enum CursorMode
    {
        Auto = 0,
    }

    // No window, so no cursor to change: the cursor set last is kept (host side: `texture`, what the screen would show).
    public static class Cursor
    {
        public static Texture2D texture { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            Cursor.texture = texture;
        }

        internal static void Reset()
        {
            texture = null;
        }
    }

    // Immediate-mode GUI: nothing is drawn here.
    public static class GUI
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawTexture(Rect position, Texture image)
        {
        }
    }
}
