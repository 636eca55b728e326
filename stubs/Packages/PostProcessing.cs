// Stand-in for the post-processing stack (UnityEngine.Rendering.PostProcessing): a volume holds
// the profile the game gives it and renders nothing.
namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessProfile : Object { }
    public class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile;
    }
}

// Stand-in for the Timeline and event-system packages, whose namespaces the game imports.
namespace UnityEngine.Timeline
{
    public class TimelineAsset : Object { }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour { }
}
