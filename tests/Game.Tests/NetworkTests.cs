using System.Linq;
using Assets.Scripts.Networking.Hub;
using Prototype.NetworkLobby;
using StandIn;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class NetworkTests : GameTest
    {
        [Fact]
        public void J5_Hosting_SteamLobbyCarriesTheMatch_JoinLoadsTheLobby_HubCheckStaysClosed()
        {
            // A running Steam client (this test's own): the splash goes straight to the title.
            Steam.Run("Ada", 76561190000000001);
            Engine.Load(0);
            Engine.Run(5.1f);
            Assert.Equal("Title_Screen", Scene);
            Click("LobbyButton/Click");
            Engine.Step();
            Assert.Equal("LobbyScene", Scene);

            // The lobby manager hosts a UNet match; hosting the Steam lobby names it after the match.
            LobbyManager lobby = Object.FindObjectOfType<LobbyManager>();
            lobby.StartMatchMaker();
            lobby.matchMaker.CreateMatch("Lobby", 10, true, "", "", "", 0, 0, (ok, info, match) => lobby.StartHost(match));
            Engine.Step(2);
            string id = ((ulong)lobby.matchInfo.networkId).ToString();
            SteamUnetMiddleman.steam.hostlobby();
            Engine.Step();
            Assert.Contains(id, Steam.Lobbies);
            Assert.Equal("Ada", lobby.playername);

            // Accepting the invite at a fresh title (the host's game, with its lobby manager, is
            // another player's) joins through the title's lobby manager and loads the lobby scene.
            lobby.StopHost();
            Object.DestroyImmediate(lobby.gameObject);
            // The splash again (as leaving the lobby goes): its second middleman gives way to the first.
            Engine.Load(0);
            Engine.Step();
            Engine.Load(1);
            Steam.Join(id);
            Engine.Step(3);
            Assert.Equal("LobbyScene", Scene);
            Assert.True(NetworkClient.active);
            Assert.Equal(id, ((ulong)NetworkManager.singleton.matchInfo.networkId).ToString());

            // The Mainframe runs on its own network manager. Its hub asks for its code page first;
            // the page never comes, so it lists, creates and joins no match.
            Engine.Load(2);
            Engine.Run(4f);
            HubManager hub = Object.FindObjectOfType<HubManager>();
            Assert.False(hub.codetrue);
            Assert.False(hub.Finding);
            Assert.Null(NetworkManager.singleton.matchInfo);
            Assert.DoesNotContain(log, l => l.StartsWith("Finding Matches") || l.StartsWith("Found no Match"));

            // An invite accepted in the Mainframe joins through the lobby scene's lobby manager.
            Steam.Join(id);
            Engine.Step(3);
            Assert.Equal("LobbyScene", Scene);
            Assert.Equal(id, ((ulong?)NetworkManager.singleton.matchInfo?.networkId).ToString());
            NoExceptions();
        }
    

        [Fact]
        public void ClientDisconnect_RetriesBehindTheLoadingScreen_OrReloadsTheSceneWithoutIt()
        {
            Match.Host("Ada");
            Engine.Step();
            Loading load = GameMaster.GM.load;
            Network.Drop();
            Assert.Equal(1, load.restartCount);
            Assert.Null(NetworkManager.singleton.matchMaker);
            Engine.Run(5.1f);
            Assert.NotNull(NetworkManager.singleton.matchMaker);

            GameMaster first = GameMaster.GM;
            Network.Host();
            Network.AddPlayer(Host.MainframeScene.Player, true, Vector3.up);
            Assert.True(Engine.RunUntil(() => GameMaster.GM.load == null, 10f));
            Network.Drop();
            Engine.Step();
            Assert.Equal("Mainframe", Scene);
            Assert.True(first == null);
            // The reloaded Mainframe's own GameControl takes over; its post-processing reads it.
            Engine.Run(10.1f);
            Assert.True(GameControl.control != null);
            NoExceptions();
        }

        [Fact]
        public void Leavegame_FromTheQuitMenu_StopsTheHostAndLoadsTheScene()
        {
            GameObject player = Spawned(Match.Host("Ada"));
            Engine.Key(KeyCode.Escape, true);
            Engine.Step();
            Transform menu = player.transform.Find("HUD/QuitMenu");
            menu.Find("OptionsButton").GetComponent<Button>().onClick.Invoke();
            Assert.True(menu.Find("Quickoptions").gameObject.activeSelf);
            Assert.False(menu.Find("Hints").GetComponent<Image>().enabled);
            menu.Find("Quickoptions/BackButton").GetComponent<Button>().onClick.Invoke();
            Assert.False(menu.Find("Quickoptions").gameObject.activeSelf);
            menu.Find("HintsButton").GetComponent<Button>().onClick.Invoke();
            Assert.True(menu.Find("Hints").GetComponent<Image>().enabled);
            NetworkManager manager = NetworkManager.singleton;
            menu.Find("LeaveButton").GetComponent<Button>().onClick.Invoke();
            Assert.False(NetworkServer.active);
            Engine.Step();
            Assert.Equal("Title_Screen", Scene);
            Assert.True(player == null);
            Assert.True(manager == null);
        }

        [Fact]
        public void EnterMainframe_MeleeInsideTheZone_LeavesForTheMainframeAfter2s()
        {
            GameObject player = Lobby("Ada");
            Press("Melee");
            Engine.Run(2.1f);
            Assert.Equal("LobbyScene", Scene);
            player.transform.position = GameObject.Find("EnterMainframe").transform.position;
            Engine.Step();
            Press("Melee");
            Engine.Run(2.1f);
            Assert.Equal("Mainframe", Scene);
            Engine.Run(10f);
            Assert.True(GameControl.control != null);
            NoExceptions();
        }

        [Fact]
        public void Thefall_OpensAfter120s_ThenEndsTheSessionOfWhoFallsIn()
        {
            GameObject player = Lobby("Ada");
            GameObject bob = Join("Bob", new Vector3(15f, 1.2f, 15f));
            GameObject fall = GameObject.FindGameObjectWithTag("TheFall");
            Assert.False(fall.GetComponent<BoxCollider>().isTrigger);
            Engine.Run(121f - Engine.Time);
            Assert.True(fall.GetComponent<BoxCollider>().isTrigger);

            // Another player walking into her, then falling in, ends only his own session, not the
            // host's.
            bob.transform.position = player.transform.position;
            Engine.Step();
            bob.transform.position = fall.transform.position;
            Engine.Run(6.1f);
            Assert.Equal("LobbyScene", Scene);
            Assert.True(NetworkServer.active);
            Assert.False(player.transform.Find("Player/StatsUI/Noodle_DC").gameObject.activeSelf);
            Assert.False(player.transform.Find("Player/StatsUI/Noodle").gameObject.activeSelf);
            player.transform.position = fall.transform.position;
            Engine.Step();
            Assert.True(player.transform.Find("Player/StatsUI/Noodle_DC").gameObject.activeSelf);
            Engine.Run(1.05f);
            Assert.True(player.transform.Find("Player/StatsUI/Noodle").gameObject.activeSelf);
            Engine.Run(5f);
            Assert.Equal("Mainframe", Scene);
            Assert.False(NetworkServer.active);
        }
    }
}
