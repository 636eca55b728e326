using StandIn;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>The way into a hosted match: the title screen (whose GameControl the match reads;
    /// atTitle may press its buttons), then the Mainframe with this process as host and its local player.</summary>
    public static class Match
    {
        public static GameObject Host(string name, System.Action atTitle = null)
        {
            PlayerPrefs.SetString("PlayerName", name);
            Engine.Load(1);
            Engine.Step();
            atTitle?.Invoke();
            Engine.Load(2);
            return global::Host.MainframeScene.Host();
        }
    }
}
