// Stand-in for UnityEngine.UI: the widgets keep their values; a button calls its listeners when
// clicked, a slider when its value changes.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>A widget's event. Its listeners stand for the ones set in the inspector, so a copy
    /// of the widget calls them on the copies of their objects.</summary>
    [Serializable]
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) { listeners.Add(call); }
        public void Invoke()
        {
            foreach (Action a in listeners.ToArray()) a();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        readonly List<Action<T0>> listeners = new List<Action<T0>>();
        public void AddListener(Action<T0> call) { listeners.Add(call); }
        public void Invoke(T0 arg)
        {
            foreach (Action<T0> a in listeners.ToArray()) a(arg);
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;

        static readonly List<Graphic> fading = new List<Graphic>();
        float fadeFrom, fadeTo, fadeTime, fadeElapsed;

        /// <summary>Fades the alpha toward the target over the duration: a step at once and one each
        /// frame after the coroutines, as the engine's tween does; a new fade replaces the running
        /// one, and an inactive object takes the target at once.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            fading.Remove(this);
            if (!gameObject.activeInHierarchy || duration <= 0f)
            {
                color.a = alpha;
                return;
            }
            fadeFrom = color.a;
            fadeTo = alpha;
            fadeTime = duration;
            fadeElapsed = 0f;
            fading.Add(this);
            FadeStep();
        }

        void FadeStep()
        {
            fadeElapsed += Time.deltaTime;
            float t = Mathf.Clamp01(fadeElapsed / fadeTime);
            color.a = fadeFrom + (fadeTo - fadeFrom) * t;
            if (t >= 1f) fading.Remove(this);
        }

        internal static void Fades()
        {
            foreach (Graphic g in fading.ToArray())
                if (g.destroyed || !g.gameObject.activeInHierarchy) fading.Remove(g); else g.FadeStep();
        }
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Selectable
    {
        float current;
        public UnityEngine.Events.UnityEvent<float> onValueChanged = new UnityEngine.Events.UnityEvent<float>();

        /// <summary>The value; a change raises onValueChanged.</summary>
        public float value
        {
            get { return current; }
            set
            {
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Button : Selectable
    {
        public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();
    }
}
