using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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
    
        static IEnumerable<FieldInfo> Inspector(Component c) =>
            c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)));

        /// <summary>Sets a serialized field by name, as the inspector does (private ones too).</summary>
        public static void Set(Component c, string field, object value)
        {
            FieldInfo f = c.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            f.SetValue(c, Fit(f.FieldType, value));
        }

        /// <summary>Sets the field if the component has one of that name that takes the value.</summary>
        public static void Offer(Component c, string field, UnityEngine.Object value)
        {
            FieldInfo f = c.GetType().GetField(field);
            if (f == null) return;
            object fit = Fit(f.FieldType, value);
            if (f.FieldType.IsInstanceOfType(fit)) f.SetValue(c, fit);
        }

        /// <summary>A component given for a GameObject field is its object, an object given for a
        /// Transform field its transform, as the inspector takes them.</summary>
        static object Fit(Type type, object value)
        {
            if (type == typeof(GameObject) && value is Component v) return v.gameObject;
            if (type == typeof(Transform) && value is GameObject g) return g.transform;
            return value;
        }

        /// <summary>Points every empty reference of the components under root at the one component
        /// of that type under root, where there is exactly one (a script's own player parts).</summary>
        public static void Link(GameObject root)
        {
            Component[] all = root.GetComponentsInChildren<Component>(true);
            foreach (Component c in all)
            {
                if (c is Transform) continue;
                foreach (FieldInfo f in Inspector(c))
                {
                    if (!typeof(Component).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(Transform) || (UnityEngine.Object)f.GetValue(c) != null) continue;
                    Component[] match = all.Where(f.FieldType.IsInstanceOfType).ToArray();
                    if (match.Length == 1) f.SetValue(c, match[0]);
                }
            }
        }

        static readonly Dictionary<Type, Type> concrete = new Dictionary<Type, Type>
        {
            { typeof(Renderer), typeof(MeshRenderer) }, { typeof(Collider), typeof(BoxCollider) }, { typeof(Graphic), typeof(Image) },
            { typeof(MonoBehaviour), null }, { typeof(Behaviour), null }, { typeof(Component), null }
        };

        /// <summary>Gives each empty reference of the component, but those named in except, a blank
        /// placeholder of its type: a child object named after the field (with the engine component
        /// the field wants), or a blank asset. Game scripts, arrays and lists are left alone.</summary>
        public static void Fill(Component c, params string[] except)
        {
            foreach (FieldInfo f in Inspector(c))
            {
                Type t = f.FieldType;
                if (except.Contains(f.Name) || !typeof(UnityEngine.Object).IsAssignableFrom(t) || (UnityEngine.Object)f.GetValue(c) != null) continue;
                if (concrete.TryGetValue(t, out Type ct)) t = ct;
                if (t == null) continue;
                if (t == typeof(GameObject)) f.SetValue(c, Obj(f.Name, c.transform));
                else if (t == typeof(Transform)) f.SetValue(c, Obj(f.Name, c.transform).transform);
                else if (t == typeof(RectTransform)) f.SetValue(c, Obj(f.Name, c.transform).AddComponent<RectTransform>());
                else if (typeof(Component).IsAssignableFrom(t))
                {
                    if (t.Assembly != typeof(GameObject).Assembly) continue;
                    f.SetValue(c, Obj(f.Name, c.transform).AddComponent(t));
                }
                else f.SetValue(c, StandIn.Engine.Asset(t, f.Name));
            }
        }
    }
}
