// The Unity scene of Amazing Gifts, built in code (no Unity editor, no .unity file on this machine).
// Who builds what (namespace UnityPlayer, public static partial class Scene):
//   Scene.cs          Build(); shared helpers Obj, Add<T>, Label, Button (+ Sprite, Panel, Find helpers)
//   Scene.Menus.cs    BuildMenus(): MainGameController (+SoundController), MainMenuController, Texts, camera,
//                          splash, loading, main menu, dialogs, trophy/gifts rooms, help, comics, continue,
//                          you-lose, quit, map screens. Keeps the roots in static fields (MainGame, MenuController...).
//   Scene.Prefabs.cs  BuildPrefabs(): every Resources prefab (Resources.Register).
//   Scene.Play.cs     static GameObject BuildPlay()   -> play screen root "LevelController", inactive
//                          static GameObject BuildPuzzle() -> puzzle screen root "PuzzleController", inactive
// Build() calls BuildPrefabs(); BuildMenus(); then assigns MainGameController.PlayGameScene / PuzzleScene from
// BuildPlay() / BuildPuzzle().
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityPlayer
{
    public static partial class Scene
    {
        /// <summary>The whole scene, as Unity would load it. Pass to Host.LoadScene.</summary>
        public static void Build()
        {
            BuildPrefabs();
            BuildMenus();
            GameObject play = BuildPlay();
            GameObject puzzle = BuildPuzzle();
            if (Game != null)
            {
                Game.PlayGameScene = play;
                Game.PuzzleScene = puzzle;
            }
        }

        // ---------------------------------------------------------------- shared helpers

        /// <summary>A new GameObject named <paramref name="name"/> under <paramref name="parent"/> (root if null).</summary>
        public static GameObject Obj(string name, GameObject parent = null, bool active = true)
        {
            var go = new GameObject(name);
            if (parent != null)
                go.transform.parent = parent.transform;
            if (!active)
                go.SetActive(false);
            return go;
        }

        /// <summary>AddComponent.</summary>
        public static T Add<T>(GameObject go) where T : Component
        {
            return go.AddComponent<T>();
        }

        /// <summary>A child GameObject with a UILabel showing <paramref name="text"/>.</summary>
        public static UILabel Label(string name, GameObject parent, string text = "")
        {
            var go = Obj(name, parent);
            var l = go.AddComponent<UILabel>();
            l.text = text;
            return l;
        }

        /// <summary>A clickable button: BoxCollider + UIButton + UIButtonMessage (OnClick sends functionName to target).
        /// target null = no message (the button is handled by the game's own component on it).</summary>
        public static GameObject Button(string name, GameObject parent, GameObject target, string functionName)
        {
            var go = Obj(name, parent);
            go.AddComponent<BoxCollider>();
            go.AddComponent<UIButton>();
            if (target != null && !string.IsNullOrEmpty(functionName))
            {
                var m = go.AddComponent<UIButtonMessage>();
                m.target = target;
                m.functionName = functionName;
            }
            return go;
        }

        /// <summary>A child GameObject with a UISprite of the given sprite name.</summary>
        public static UISprite Sprite(string name, GameObject parent, string spriteName = "")
        {
            var go = Obj(name, parent);
            var s = go.AddComponent<UISprite>();
            s.spriteName = spriteName;
            return s;
        }

        /// <summary>A child GameObject with a UIPanel.</summary>
        public static GameObject Panel(string name, GameObject parent, bool active = true)
        {
            var go = Obj(name, parent, active);
            go.AddComponent<UIPanel>();
            return go;
        }
    }
}
