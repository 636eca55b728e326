using System;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>Small helpers for the scene and prefab builders: objects, components and UI widgets
    /// with the names, tags and references that the game's code looks up.</summary>
    public static class Build
    {
        public static GameObject Obj(string name, Transform parent = null, string tag = null, bool active = true)
        {
            GameObject g = new GameObject(name);
            if (parent != null) g.transform.SetParent(parent, false);
            if (tag != null) g.tag = tag;
            if (!active) g.SetActive(false);
            return g;
        }

        public static GameObject Obj(string name, Transform parent, Vector3 position, string tag = null, bool active = true)
        {
            GameObject g = Obj(name, parent, tag, active);
            g.transform.localPosition = position;
            return g;
        }

        public static T Add<T>(this GameObject g, Action<T> set = null) where T : Component
        {
            T c = g.AddComponent<T>();
            set?.Invoke(c);
            return c;
        }

        public static Text Text(Transform parent, string name, string text = "", bool active = true)
        {
            Text t = Obj(name, parent, null, active).Add<Text>();
            t.text = text;
            return t;
        }

        public static Image Image(Transform parent, string name, bool active = true) => Obj(name, parent, null, active).Add<Image>();

        public static Slider Slider(Transform parent, string name, float value = 100f) => Obj(name, parent).Add<Slider>(s => s.value = value);

        public static Button Button(Transform parent, string name, Action onClick = null)
        {
            GameObject g = Obj(name, parent);
            g.Add<Image>();
            Button b = g.Add<Button>();
            if (onClick != null) b.onClick.AddListener(onClick);
            return b;
        }

        /// <summary>A blank placeholder for art the scripts do not ship with.</summary>
        public static T Blank<T>(string name) where T : UnityEngine.Object => StandIn.Engine.Asset<T>(name);

        public static BoxCollider Box(GameObject g, Vector3 size, bool trigger = false) =>
            g.Add<BoxCollider>(c => { c.size = size; c.isTrigger = trigger; });
    }
}
