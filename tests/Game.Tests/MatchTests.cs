using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MatchTests : GameTest
    {
        [Fact]
        public void J6_Spawn_RegistersTheNameThenSpawnsTheLocalPlayerAtASpawnPoint()
        {
            GameObject player = Match.Host("Ada");
            GameObject body = player.transform.Find("Player").gameObject;
            Engine.Step();
            Assert.False(body.activeSelf);

            Assert.True(Engine.RunUntil(() => GameMaster.GM.Scores.ContainsKey("Ada"), 10f));
            Assert.Equal("Ada", player.name);
            Assert.Contains("Ada", GameMaster.GM.scoreboard.text);
            Assert.Same(player.transform, GameMaster.GM.players.Single());
            Assert.True(GameMaster.GM.load == null);
            Assert.Equal("rifle", player.GetComponent<Equipment>().equippedweapon);
            Assert.Equal("Bullet", player.GetComponent<Shoot>().Projectile.name);
            Assert.Equal("colorblue", player.transform.Find("Player/Soldier/Digital_Soldier").GetComponent<MeshRenderer>().materials[0].name);

            // The first frame in the Mainframe ends the round; the next round spawns the player.
            Assert.True(Engine.RunUntil(() => body.activeSelf, 70f));
            Vector3[] points = Object.FindObjectsOfType<NetworkStartPosition>().Select(p => p.transform.position).ToArray();
            Assert.Contains(player.transform.position, points);
            Assert.True(player.GetComponent<CharacterController>().enabled);
            Assert.Equal(2f, player.GetComponent<Status>().spawnprotection, 1);
            Engine.Run(2.1f);
            Assert.True(player.GetComponent<Status>().spawnprotection <= 0f);

            // The server's spawn call moves the local player to a spawn point (its cameras are the
            // scene's, which the prefab does not hold).
            Spawn_Player spawn = player.GetComponent<Spawn_Player>();
            spawn.standbyCamera = GameMaster.GM.standbyCamera.gameObject;
            spawn.chatCamera = GameMaster.GM.chatCamera.gameObject;
            player.transform.position = new Vector3(0f, 1.2f, 30f);
            spawn.RpcSpawnMyPlayer();
            Assert.Contains(player.transform.position, points);

            // A start position at the world origin is a spawn point like any other.
            foreach (NetworkStartPosition p in Object.FindObjectsOfType<NetworkStartPosition>()) p.transform.position = Vector3.zero;
            GameMaster.GM.SpawnMe();
            Assert.True(Engine.RunUntil(() => body.activeSelf, 4f));
            Assert.Equal(0f, player.transform.position.magnitude, 1);

            // Another player's copy is an enemy here and keeps its target icon.
            GameObject bob = Join("Bob", new Vector3(5f, 1.2f, 5f));
            Assert.Equal("Enemy", bob.tag);
            Assert.NotNull(bob.transform.Find("TargetIcon"));
            Assert.Same(player, GameObject.FindGameObjectWithTag("MyPlayer"));
            NoExceptions();
        }

        /// <summary>The name the match registers: the one typed at the splash without Steam, the
        /// Steam name with it (the splash asks for none then).</summary>
        [Fact]
        public void Spawn_RegistersTheTypedName_OrTheSteamNameWhenSteamRuns()
        {
            Engine.Load(0);
            Engine.Run(5.1f);
            Transform mail = GameObject.Find("MailPanel").transform;
            mail.Find("NameInput").GetComponent<Text>().text = "Ada";
            mail.Find("EmailInput").GetComponent<Text>().text = "ada@example.org";
            mail.Find("NameButton").GetComponent<Button>().onClick.Invoke();
            mail.Find("EmailButton").GetComponent<Button>().onClick.Invoke();
            Engine.Run(1.1f);
            Engine.Load(2);
            Assert.Equal("Ada", Spawned(Host.MainframeScene.Host()).name);

            Engine.Reset();
            Host.Scenes.Register();
            Steam.Run("Bea", 76561190000000001);
            Engine.Load(0);
            Engine.Run(5.1f);
            Assert.Equal("Title_Screen", Scene);
            Engine.Load(2);
            Assert.Equal("Bea", Spawned(Host.MainframeScene.Host()).name);
            Assert.True(GameMaster.GM.Scores.ContainsKey("Bea"));
        }
    }
}
