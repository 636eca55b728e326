using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Networking;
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

            // The first frame in the Mainframe ends the round; the next round spawns the player.
            Assert.True(Engine.RunUntil(() => body.activeSelf, 70f));
            Vector3[] points = Object.FindObjectsOfType<NetworkStartPosition>().Select(p => p.transform.position).ToArray();
            Assert.Contains(player.transform.position, points);
            Assert.True(player.GetComponent<CharacterController>().enabled);
            Assert.Equal(2f, player.GetComponent<Status>().spawnprotection, 1);
            Engine.Run(2.1f);
            Assert.True(player.GetComponent<Status>().spawnprotection <= 0f);
            NoExceptions();
        }

        [Fact]
        public void Spawn_WithSteamRunning_RegistersTheSteamName()
        {
            // The splash asks for no name: the Steam name is the one registered and spawned.
            Steam.Run("Ada", 76561190000000001);
            Engine.Load(0);
            Engine.Run(5.1f);
            Assert.Equal("Title_Screen", Scene);
            Engine.Load(2);
            GameObject player = Spawned(Host.MainframeScene.Host());
            Assert.Equal("Ada", player.name);
            Assert.True(GameMaster.GM.Scores.ContainsKey("Ada"));
        }
    }
}
