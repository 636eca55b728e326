// Stand-ins for the asset-store and standard-asset screen effects on the cameras (motion blur,
// vignette, glitch, old-TV tube and screen). They draw nothing and keep what the game sets.
namespace UnityStandardAssets.ImageEffects
{
    public class MotionBlur : UnityEngine.MonoBehaviour { }
    public class VignetteAndChromaticAberration : UnityEngine.MonoBehaviour
    {
        public float intensity = 0.036f;
    }
}

public class GlitchEffect : UnityEngine.MonoBehaviour { }
public class OLDTVTube : UnityEngine.MonoBehaviour { }
public class OLDTVScreen : UnityEngine.MonoBehaviour { }
