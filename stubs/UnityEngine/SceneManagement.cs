// Stand-in for UnityEngine.SceneManagement: scenes by build index and name, loaded at the end of
// the frame by the builder that the host registered for them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        internal sealed class Entry
        {
            public int index;
            public string name;
            public Action build;
        }

        internal static readonly List<Entry> table = new List<Entry>();
        static Scene active = new Scene { name = "", buildIndex = -1 };
        static Entry pending;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(int sceneBuildIndex)
        {
            // An unknown build index, or an unknown name in the overload below, throws
            // ArgumentException in this stub, unlike Unity, which logs an error and loads nothing.
            pending = table.FirstOrDefault(e => e.index == sceneBuildIndex)
                ?? throw new ArgumentException("Scene with build index " + sceneBuildIndex + " is not in the build settings.");
        }

        public static void LoadScene(string sceneName)
        {
            pending = table.FirstOrDefault(e => e.name == sceneName)
                ?? throw new ArgumentException("Scene '" + sceneName + "' is not in the build settings.");
        }

        internal static event Action<Scene> loaded = s => { };

        internal static void FinishLoad()
        {
            if (pending == null) return;
            Entry e = pending;
            pending = null;
            active = new Scene { name = e.name, buildIndex = e.index };
            World.ReplaceScene(e.build);
            loaded(active);
        }

        internal static void Clear()
        {
            pending = null;
            active = new Scene { name = "", buildIndex = -1 };
        }
    }
}
