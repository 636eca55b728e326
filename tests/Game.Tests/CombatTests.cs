using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Guns, damage and melee between the host's local player Ada and Bob, another player
    /// as the host sees him: his shots and swings reach the host as the Rpcs his client's
    /// Commands send. Only the dying player's own client credits the kill, so kills are Ada's.</summary>
    public class CombatTests : GameTest
    {
        GameObject ada, bob;
        PlayerStats stats;

        /// <summary>Ada hosts with the loadout given, Bob joins and registers, a vote ends the result
        /// screen, the host's sync turns the round to mode 1 (where players hurt each other), and
        /// Ada spawns and her spawn protection runs out.</summary>
        void Fight(params string[] loadout)
        {
            ada = Match.Host("Ada");
            stats = ada.GetComponent<PlayerStats>();
            for (int i = 0; i < loadout.Length; i++)
                typeof(GameControl).GetField("Weapon" + (i + 1)).SetValue(GameControl.control, loadout[i]);
            bob = Network.AddPlayer(Host.MainframeScene.Player, false, new Vector3(40f, 1.2f, 40f));
            Assert.True(Engine.RunUntil(() => GameMaster.GM.Scores.ContainsKey("Ada"), 10f));
            bob.GetComponent<PlayerBase>().RpcRegisterPlayer("Bob");
            GameMaster.GM.VoteGameChange(1);
            Assert.True(Engine.RunUntil(() => GameMaster.GM.roundStart, 10f));
            ada.GetComponent<Gamemodes>().Rpcinitialize(3, 1);
            Status status = ada.GetComponent<Status>();
            Assert.True(Engine.RunUntil(() => status.spawnprotection > 0f, 10f));
            Assert.True(Engine.RunUntil(() => status.spawnprotection <= 0f, 5f));
        }

        /// <summary>Bob stands the distance given ahead of Ada, facing her.</summary>
        void BobAhead(float distance)
        {
            bob.transform.position = ada.transform.position + ada.transform.forward * distance;
            bob.transform.rotation = Quaternion.LookRotation(-ada.transform.forward);
        }

        /// <summary>Bob stands on Ada's line of sight with his body zone on it.</summary>
        void BobInSight(float distance)
        {
            Ray ray = ada.GetComponent<Shoot>().mainCam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
            bob.transform.position = ray.GetPoint(distance) - new Vector3(0f, 0.1f, 0f);
        }

        static Vector3 Zone(GameObject player, string zone) => player.transform.Find(zone).position;

        /// <summary>Bob's shot: his client's Cmdgunshoot makes the host run Rpcgunshoot.</summary>
        void BobFires(Vector3 at, bool combo = false, bool survival = false, float charge = 0f)
        {
            Shoot shoot = bob.GetComponent<Shoot>();
            typeof(Shoot).GetMethod("Rpcgunshoot", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(shoot, new object[] { shoot.speed, combo, survival, at, "Bob", charge });
            Engine.Step(3);
        }

        void Hold(string button, float seconds)
        {
            Engine.Button(button, true);
            Engine.Run(seconds);
            Engine.Button(button, false);
            Engine.Step();
        }

        [Fact]
        public void J9_Guns_BobsRifleHeadshotsTakeAdasShieldThenHerLife()
        {
            Fight();
            bob.GetComponent<Equipment>().Rpcweaponeq(1, 2);
            BobAhead(15f);

            BobFires(Zone(ada, "1"));
            Assert.Equal(30f - 70f, stats.currentShield);
            Assert.Equal(50f, stats.currentHealth);
            Assert.False(stats.dead);

            BobFires(Zone(ada, "1"));
            Assert.True(stats.dead);
            Assert.Equal(10, GameMaster.GM.Scores["Bob"]);
            Assert.Equal("+10", stats.scorescript.points.text);
            Assert.True(stats.Rifledeath.GetComponent<ParticleSystem>().isPlaying);
            NoExceptions();
        }

        [Fact]
        public void J10_Death_AChargedRailgunHeadshotKillsThroughTheShieldAndAdaRespawnsWhole()
        {
            Fight();
            bob.GetComponent<Equipment>().Rpcweaponeq(1, 1);
            BobAhead(15f);
            GameObject body = ada.transform.Find("Player").gameObject;

            // 30 x 2.5 s of charge x 2 for the head = 150, which goes past the shield.
            BobFires(Zone(ada, "1"), charge: 2.5f);
            Assert.True(stats.dead);
            Assert.False(body.activeSelf);
            Assert.True(stats.railgundeath.GetComponent<ParticleSystem>().isPlaying);
            Assert.Equal(10, GameMaster.GM.Scores["Bob"]);
            Assert.Contains("Bob  10", GameMaster.GM.scoreboard.text);
            Assert.True(stats.scoreUI.gameObject.activeSelf);

            Assert.True(Engine.RunUntil(() => body.activeSelf, 3f));
            Assert.False(stats.dead);
            Assert.Equal(50f, stats.currentHealth);
            Assert.Equal(30f, stats.currentShield);
            Assert.Equal(50f, stats.HealthSlider.value);
            Assert.True(ada.GetComponent<Status>().spawnprotection > 0f);
            Engine.Run(2f);
            Assert.False(stats.scoreUI.gameObject.activeSelf);
            NoExceptions();
        }

        [Fact]
        public void J11_Melee_BobsThreeSlashesKillAdaAndCreditHim()
        {
            Fight();
            BobAhead(1.8f);
            Melee sword = bob.GetComponent<Melee>();

            sword.RpcATTACK1(1, ada.transform.position);
            Engine.Step(2);
            Assert.Equal(0f, stats.currentShield);
            Assert.Equal(50f, stats.currentHealth);
            Engine.Run(0.6f);
            sword.RpcATTACK1(2, ada.transform.position);
            Engine.Step(2);
            Assert.Equal(20f, stats.currentHealth);
            Engine.Run(0.6f);
            sword.RpcATTACK1(3, ada.transform.position);
            Engine.Step(2);
            Assert.True(stats.dead);
            Assert.Equal(10, GameMaster.GM.Scores["Bob"]);
            Assert.Equal(0, GameMaster.GM.Scores["Ada"]);
            Assert.True(stats.silencedpistoldeath.GetComponent<ParticleSystem>().isPlaying);
            NoExceptions();
        }
    }
}
