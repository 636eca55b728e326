using StandIn;

namespace Host
{
    /// <summary>The build's scene table: index and name as the game's LoadScene calls and scene-name
    /// checks use them, each with the builder that makes its objects.</summary>
    public static class Scenes
    {
        public static void Register()
        {
            Engine.Scene(0, "Splash", SplashScene.Build);
            Engine.Scene(1, "Title_Screen", TitleScene.Build);
            Engine.Scene(2, "Mainframe", MainframeScene.Build);
            Engine.Scene(3, "LobbyScene", LobbyScene.Build);
        }
    }
}
