using StandIn;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>The way into a hosted match: the title screen (whose GameControl the match reads;
    /// atTitle may press its buttons), then the Mainframe (or the lobby, scene 3) with this process
    /// as host and its local player.</summary>
    public static class Match
    {
        public static GameObject Host(string name, System.Action atTitle = null, int scene = 2)
        {
            PlayerPrefs.SetString("PlayerName", name);
            Engine.Load(1);
            Engine.Step();
            atTitle?.Invoke();
            Engine.Load(scene);
            return global::Host.MainframeScene.Host();
        }
    }
}
