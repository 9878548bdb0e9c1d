// Stand-in for the Unity player's control of the engine (no Unity on this machine): Host is what the example and tests drive.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Host
    {
        public static TextWriter Log;   // null: dropped

        public static bool QuitRequested { get; internal set; }

        public static int ErrorCount { get; internal set; }

        // Destroys everything at once (no callbacks) and clears Time, Input, the Resources registry, Screen and the flags.
        public static void Reset()
        {
            Engine.Clear();
            Time.Reset();
            Input.Reset();
            Resources.Reset();
            Screen.Reset();
            Cursor.Reset();
            QuitRequested = false;
            ErrorCount = 0;
        }

        // Runs build() with the lifecycle held back, then, as when Unity loads a scene, Awake and OnEnable
        // for the components of active scene objects (creation order, parents first).
        public static void LoadScene(Action build)
        {
            Engine.s_Loading = true;
            try
            {
                build();
            }
            finally
            {
                Engine.s_Loading = false;
            }
            var done = new HashSet<GameObject>();
            foreach (GameObject go in Engine.Objects())
                Engine.AwakeLoaded(go, done);
        }

        public static void Frame(float deltaTime)
        {
            Engine.Frame(deltaTime);
        }

        public static void Run(float seconds, float deltaTime = 0.02f)
        {
            float end = Time.realtimeSinceStartup + seconds - deltaTime * 0.001f;
            while (!QuitRequested && Time.realtimeSinceStartup < end)
                Engine.Frame(deltaTime);
        }

        // An asset root: not in the scene, no lifecycle, not found by Find; objects parented under it are part of the asset.
        public static GameObject NewPrefab(string name)
        {
            var go = new GameObject(name);
            go.m_IsAssetRoot = true;
            Engine.UpdateSceneMembership(go);
            return go;
        }
    }
}
