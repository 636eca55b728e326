using UnityEngine;
using static Host.Build;

namespace Host
{
    /// <summary>Scene 3, "LobbyScene": the match scene with GameMaster in its lobby role, the lobby
    /// manager that Steam joins go through (or the title's, which came along), and the zone that
    /// leaves for the Mainframe.</summary>
    public static class LobbyScene
    {
        public static void Build()
        {
            // The lobby runs on its lobby manager: a network manager that came along goes.
            MainframeScene.Match();
            Object.DestroyImmediate(GameObject.Find("NetworkManager"));
            GameMaster master = GameObject.Find("GameMaster").GetComponent<GameMaster>();
            master.Lobby = true;
            ModeObjects.Lobby(master);
            GameObject lobby = Obj("LobbyManager", null, "Lobbymanager");
            lobby.Add<Prototype.NetworkLobby.LobbyManager>();

            GameObject exit = Obj("EnterMainframe", null, new Vector3(0f, 1f, -20f));
            Box(exit, new Vector3(4f, 4f, 4f), true);
            exit.Add<EnterMainframe>(e => e.scene = 2);

            GameObject fall = Obj("TheFall", null, new Vector3(0f, -60f, 0f), "TheFall");
            Box(fall, new Vector3(400f, 2f, 400f));
            fall.Add<Thefall>();
        }
    }
}
