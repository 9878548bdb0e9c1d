// Stand-in for Unity's Time, Application, Debug, Resources, WWW and script attributes (no Unity on this machine).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    // Advanced by Host.Frame: the frame's deltaTime is the host's step.
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void BeginFrame(float dt)
        {
            frameCount++;
            deltaTime = dt;
            time += deltaTime;
            realtimeSinceStartup += dt;
        }

        internal static void Reset()
        {
            time = deltaTime = realtimeSinceStartup = 0f;
            frameCount = 0;
        }
    }

    public static class Application
    {
        public static void Quit()
        {
            Host.QuitRequested = true;
        }
    }

    // Each call writes one line to Host.Log; errors and exceptions count in Host.ErrorCount.
    public static class Debug
    {
        public static void Log(object message)
        {
            Host.Log?.WriteLine(message ?? "Null");
        }

        public static void LogError(object message)
        {
            Host.ErrorCount++;
            Host.Log?.WriteLine("Error: " + message);
        }
    }

    // Load returns what the host registered under the path (the game's prefabs), or null.
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();

        public static void Register(string path, Object asset)
        {
            s_Assets[path] = asset;
        }

        public static Object Load(string path)
        {
            return s_Assets.TryGetValue(path, out Object asset) && asset != null ? asset : null;
        }

        internal static void Reset()
        {
            s_Assets.Clear();
        }
    }

    // file:// URLs only: the file is read at once; texture has the PNG's or JPEG's size from its header.
    public sealed class WWW
    {
        readonly byte[] m_Bytes;
        readonly string m_Url;

        public WWW(string url)
        {
            m_Url = url;
            if (!url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                return;
            string path = Uri.UnescapeDataString(url.Substring("file://".Length));
            try
            {
                m_Bytes = File.ReadAllBytes(path);
            }
            catch (Exception)
            {
                // A file that can't be read gives the placeholder texture, as any other data that is not an image.
            }
        }

        public bool isDone { get { return true; } }

        // Like Unity, data that is not a PNG or JPEG image gives a small 8x8 placeholder texture.
        public Texture2D texture
        {
            get
            {
                int w = 8, h = 8;
                if (m_Bytes == null || !ImageSize(m_Bytes, out w, out h)) { w = 8; h = 8; }
                var t = new Texture2D(w, h);
                t.name = Path.GetFileNameWithoutExtension(m_Url);
                return t;
            }
        }

        static bool ImageSize(byte[] b, out int width, out int height)
        {
            width = height = 0;
            // PNG: signature, then the IHDR chunk with big-endian width and height.
            if (b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                width = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                height = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
                return true;
            }
            // JPEG: walk the segments to a start-of-frame marker, which holds height then width.
            if (b.Length >= 4 && b[0] == 0xFF && b[1] == 0xD8)
            {
                int i = 2;
                while (i + 9 < b.Length)
                {
                    if (b[i] != 0xFF) return false;
                    byte marker = b[i + 1];
                    if (marker == 0xFF) { i++; continue; }
                    int len = (b[i + 2] << 8) | b[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        height = (b[i + 5] << 8) | b[i + 6];
                        width = (b[i + 7] << 8) | b[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
            }
            return false;
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MultilineAttribute : Attribute
    {
        public MultilineAttribute() { }
    }
}
