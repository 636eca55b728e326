// Stand-in for UnityEngine.UI: the widgets keep their values and a button calls its listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) { listeners.Add(call); }
        public void Invoke()
        {
            foreach (Action a in listeners.ToArray()) a();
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
        public float value;
    }

    public class Button : Selectable
    {
        public UnityEngine.Events.UnityEvent onClick = new UnityEngine.Events.UnityEvent();
    }
}
