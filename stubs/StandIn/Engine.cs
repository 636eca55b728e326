// The host's side of the stand-in engine: what Unity's player does around the game's scripts
// (the scene table, the frame loop, input, the data folder, prefabs and assets). The game's code
// never uses this namespace; the start program and the tests drive the game through it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace StandIn
{
    public static class Engine
    {
        /// <summary>Receives every line the game logs.</summary>
        public static Action<string> Log { set { Debug.sink = value ?? (s => { }); } }

        /// <summary>Exceptions thrown by the game's code, which the frame loop logs and survives.</summary>
        public static List<Exception> Exceptions => Debug.exceptions;

        /// <summary>What the game drew with GUI in the last frame: each rect with its text or texture name.</summary>
        public static IReadOnlyList<KeyValuePair<Rect, string>> Drawn => GUI.drawn;

        /// <summary>The web pages that the game asked for, in order (none ever comes).</summary>
        public static IReadOnlyList<string> Requests => WWW.asked;

        public static string DataPath { get { return Application.dataPath; } set { Application.dataPath = value; } }

        /// <summary>Runs the game as the editor would (Application.isEditor).</summary>
        public static bool Editor { get { return Application.editor; } set { Application.editor = value; } }

        public static bool QuitRequested => Application.quitRequested;

        public static float Time => UnityEngine.Time.time;

        /// <summary>Told the name and build index of each scene as it finishes loading.</summary>
        public static event Action<string, int> SceneLoaded
        {
            add { SceneManager.loaded += s => value(s.name, s.buildIndex); }
            remove { }
        }

        public static void Scene(int index, string name, Action build)
        {
            SceneManager.table.RemoveAll(e => e.index == index);
            SceneManager.table.Add(new SceneManager.Entry { index = index, name = name, build = build });
        }

        /// <summary>Loads a scene now, as the player does with the first scene.</summary>
        public static void Load(int index)
        {
            SceneManager.LoadScene(index);
            SceneManager.FinishLoad();
        }

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) World.Frame();
        }

        public static void Run(float seconds)
        {
            float end = UnityEngine.Time.time + seconds;
            while (UnityEngine.Time.time < end - 1e-4f) World.Frame();
        }

        /// <summary>Runs frames until the condition holds, or fails after the given time.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds)
        {
            float end = UnityEngine.Time.time + seconds;
            while (!condition())
            {
                if (UnityEngine.Time.time >= end) return false;
                World.Frame();
            }
            return true;
        }

        /// <summary>A prefab: an object outside the scene that only Instantiate brings to life.</summary>
        public static GameObject Prefab(string name)
        {
            GameObject g = new GameObject(name);
            g.isAsset = true;
            return g;
        }

        /// <summary>An asset such as a clip, sprite, material or profile.</summary>
        public static T Asset<T>(string name) where T : UnityEngine.Object => (T)Asset(typeof(T), name);

        public static UnityEngine.Object Asset(Type type, string name)
        {
            UnityEngine.Object a = (UnityEngine.Object)Activator.CreateInstance(type, true);
            a.name = name;
            return a;
        }

        public static void Key(KeyCode key, bool down) { Set(Input.Name(key), down); }
        public static void Key(string name, bool down) { Set("key:" + name.ToLowerInvariant(), down); }
        public static void Button(string name, bool down) { Set(name, down); }
        public static void Axis(string name, float value) { Input.axes[name] = value; }
        public static void Type(string text) { Input.typed = text; }

        static void Set(string name, bool down)
        {
            if (down) Input.next.Add(name); else Input.next.Remove(name);
        }

        /// <summary>Empties the world: every object, queue, scene, input and the clock.</summary>
        public static void Reset()
        {
            World.Clear();
            Physics.Clear();
            SceneManager.Clear();
            SceneManager.table.Clear();
            Input.Clear();
            UnityEngine.Time.Reset();
            Debug.exceptions.Clear();
            WWW.asked.Clear();
            Application.quitRequested = false;
            UnityEngine.Networking.NetworkHost.Clear();
            Steam.Stop();
        }
    }
}
