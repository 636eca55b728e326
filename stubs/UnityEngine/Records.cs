// Stand-in for the engine's renderers, cameras, audio, animation, particles and immediate-mode GUI.
// They draw and play nothing: each keeps what the game set on it, so the game's code can read it back.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        /// <summary>
        /// An unknown name creates and caches a new Shader, so this never returns null, unlike
        /// Unity, which returns null when no shader of that name is found.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        public Shader shader;
        public Color color = Color.white;
        public Vector2 mainTextureScale = Vector2.one;
        public Vector2 mainTextureOffset;
        /// <summary>
        /// Values are only stored by name, so SetColor("_Color", c) leaves color unchanged in this
        /// stub, while in Unity color and the _Color property are one value.
        /// </summary>
        public void SetColor(string name, Color value) { properties[name] = value; }
        public void SetTexture(string name, Texture value) { properties[name] = value; }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }

    public class MovieTexture : Texture
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    public class Sprite : Object { }
    public class AudioClip : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        /// <summary>
        /// This is a separate Material from sharedMaterial in this stub, while Unity's
        /// renderer.material is a per-renderer copy of sharedMaterial.
        /// </summary>
        public Material material = new Material();
        public Material[] materials = new Material[0];
        public Material sharedMaterial;
        public bool isVisible => enabled && gameObject.activeInHierarchy;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class LineRenderer : Renderer
    {
        public int positionCount = 2;
        public float widthMultiplier = 1f;
        public Vector3[] positions = new Vector3[2];
        public void SetPosition(int index, Vector3 position)
        {
            if (positions.Length < positionCount) Array.Resize(ref positions, positionCount);
            positions[index] = position;
        }
    }

    public class TrailRenderer : Renderer
    {
        public bool autodestruct;
    }

    public class Camera : Behaviour
    {
        public int cullingMask = -1;
        public float fieldOfView = 60f;

        /// <summary>The ray from the camera through a point of the view (0..1 across, 0..1 up).</summary>
        public Ray ViewportPointToRay(Vector3 p)
        {
            float tan = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)Screen.width / Screen.height;
            Vector3 local = new Vector3((p.x * 2f - 1f) * tan * aspect, (p.y * 2f - 1f) * tan, 1f);
            return new Ray(transform.position, transform.TransformDirection(local));
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
    }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public bool playOnAwake = true;
        public float spatialBlend;
        public float maxDistance = 500f;
        public AudioRolloffMode rolloffMode;
        /// <summary>
        /// This stays true from Play until Stop, even after a clip that does not loop, while in
        /// Unity it turns false once the clip ends.
        /// </summary>
        public bool isPlaying { get; private set; }
        /// <summary>Every clip this source has been asked to play, in order.</summary>
        public readonly List<AudioClip> played = new List<AudioClip>();

        void Awake()
        {
            if (playOnAwake && clip != null) Play();
        }

        public void Play()
        {
            isPlaying = true;
            played.Add(clip);
        }
        public void PlayOneShot(AudioClip oneShot) { played.Add(oneShot); }
        public void Stop() { isPlaying = false; }
        /// <summary>Resumes a paused playback only; nothing pauses a source here (the game never
        /// calls Pause), so a stopped source stays stopped.</summary>
        public void UnPause() { }
    }

    public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        readonly Dictionary<int, float> layerWeights = new Dictionary<int, float>();
        readonly Dictionary<AvatarIKGoal, object[]> ik = new Dictionary<AvatarIKGoal, object[]>();

        T Get<T>(string name) => parameters.TryGetValue(name, out object v) && v is T t ? t : default(T);

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) => Get<bool>(name);
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) => Get<float>(name);
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) => Get<int>(name);
        /// <summary>
        /// The trigger stays true until it is set again, while Unity resets a trigger once a
        /// transition uses it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetLayerWeight(int layerIndex, float weight) { layerWeights[layerIndex] = weight; }

        object[] Goal(AvatarIKGoal goal)
        {
            if (!ik.TryGetValue(goal, out object[] g)) ik[goal] = g = new object[4];
            return g;
        }
        public void SetIKPosition(AvatarIKGoal goal, Vector3 position) { Goal(goal)[0] = position; }
        public void SetIKPositionWeight(AvatarIKGoal goal, float weight) { Goal(goal)[1] = weight; }
        public void SetIKRotation(AvatarIKGoal goal, Quaternion rotation) { Goal(goal)[2] = rotation; }
        public void SetIKRotationWeight(AvatarIKGoal goal, float weight) { Goal(goal)[3] = weight; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public bool enableEmission = true;
        public float emissionRate = 10f;
        public int playCount { get; private set; }
        public void Play() { Play(true); }
        /// <summary>
        /// withChildren is ignored in this stub; in Unity, true also plays the child particle
        /// systems.
        /// </summary>
        public void Play(bool withChildren)
        {
            isPlaying = true;
            playCount++;
        }
        public void Stop() { isPlaying = false; }
        public void Clear() { }
    }

    public class ReflectionProbe : Behaviour
    {
        public int renders { get; private set; }
        public int RenderProbe() => ++renders;
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public enum NetworkDisconnection { LostConnection, Disconnected }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public enum TextAnchor { UpperLeft }
    public enum ScaleMode { StretchToFill }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    /// <summary>Immediate-mode drawing: what was drawn in the last OnGUI pass is kept, each rect
    /// with its text or texture name.</summary>
    public static class GUI
    {
        internal static readonly List<KeyValuePair<Rect, string>> drawn = new List<KeyValuePair<Rect, string>>();
        public static void Label(Rect position, string text, GUIStyle style) { drawn.Add(new KeyValuePair<Rect, string>(position, text)); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { drawn.Add(new KeyValuePair<Rect, string>(position, image == null ? "" : image.name)); }
    }

    /// <summary>A web request: there is no web access here, so every request ends with an error.</summary>
    public class WWW : CustomYieldInstruction
    {
        internal static readonly List<string> asked = new List<string>();
        public readonly string url;
        public WWW(string url) { this.url = url; asked.Add(url); }
        public string error => "Cannot resolve destination host";
        public string text => "";
        public override bool keepWaiting => false;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}

namespace UnityEngine.Playables
{
    public struct Playable
    {
        internal PlayableDirector director;
    }

    public static class PlayableExtensions
    {
        public static void SetSpeed(this Playable playable, double value) { playable.director.speed = value; }
    }

    public struct PlayableGraph
    {
        internal PlayableDirector director;
        public Playable GetRootPlayable(int index) => new Playable { director = director };
    }

    public class PlayableDirector : Behaviour
    {
        public double speed = 1.0;
        public PlayableGraph playableGraph => new PlayableGraph { director = this };
    }
}
