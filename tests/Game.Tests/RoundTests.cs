using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>The rounds of a hosted match: the round flow (J13), mode 1 and its drones (J14),
    /// mode 2 with the lava and the hill (J15).</summary>
    public class RoundTests : GameTest
    {
        /// <summary>Hosts a match and runs it to the start of its n-th round (1: map 3 with the lava,
        /// 2: map 1 with touchdown, 3: map 2 with the drones), the rounds before lasting 1 s.</summary>
        static GameObject Round(int n, float length)
        {
            GameObject player = Match.Host("Ada");
            for (int i = 1; i <= n; i++)
            {
                Assert.True(Engine.RunUntil(() => GM.gameOver, 10f));
                GM.timeLimit = i == n ? length : 1f;
                Assert.True(Engine.RunUntil(() => !GM.gameOver, 61f));
            }
            return player;
        }

        [Fact]
        public void J13_RoundFlow_EachRoundEndsOnTime_ThenMapAndModeMoveOnThrough1To3()
        {
            GameObject player = Match.Host("Ada");
            // Joining asks the host for its map and mode: a match not started yet has map 2, mode 1.
            Assert.True(Engine.RunUntil(() => GM.map != 0, 10f));
            Assert.Equal(1, GM.mode);
            Assert.True(GM.Taiyo.activeSelf && GM.modeinfo.dminfo.gameObject.activeSelf);
            // Entering the Mainframe ends the running round: the result screen counts 60 s down.
            Engine.Step();
            Assert.True(GM.gameOver && GM.GameOver_Canvas.activeSelf);
            Assert.Equal(0, GM.mode);
            Assert.StartsWith("Round is almost over 59.9", GM.roundoverpanel.GetComponentInChildren<Text>().text);

            GM.timeLimit = 5f;
            Text clock = player.GetComponent<PlayerBase>().roundtima.GetComponent<Text>();
            GameObject[] maps = { GM.NVMap, GM.Taiyo, GM.Monolith };
            Text[] panels = { GM.modeinfo.dminfo, GM.modeinfo.lavainfo, GM.modeinfo.datainfo };
            TouchdownGoal goal = GM.Goal.GetComponent<TouchdownGoal>();
            List<string> rounds = new List<string>();
            for (int i = 0; i < 4; i++)
            {
                Assert.True(Engine.RunUntil(() => !GM.gameOver, 61f));
                rounds.Add($"{GM.map}{GM.mode}");
                // Only the round's map is on, with its mode's panel and objects.
                Assert.Equal(new[] { GM.map == 1, GM.map == 2, GM.map == 3 }, maps.Select(m => m.activeSelf));
                Assert.Equal(new[] { GM.mode == 1, GM.mode == 2, GM.mode == 3 }, panels.Select(p => p.gameObject.activeSelf));
                Assert.Equal(new[] { GM.mode == 1, GM.mode == 2, GM.mode == 3 }, new[] { GM.invasionportal.activeSelf, GM.magma.on, goal.onoff });
                if (i == 0)
                {
                    Engine.Run(2f);
                    Assert.Equal("0:3.0", clock.text);
                    // The host picks a target among the players each second: here the only one.
                    Assert.Equal(0, GM.target);
                }
                Assert.True(Engine.RunUntil(() => GM.gameOver, 6f));
                Engine.Step();
                Assert.False(GM.invasionportal.activeSelf || GM.magma.on || goal.onoff);
                if (i == 0) Assert.Equal(("Final scores\n1. Ada  0\n", " "), (GM.scoreboard.text, clock.text));
            }
            Assert.Equal(new[] { "32", "13", "21", "32" }, rounds);
            // On the result screen a passing next-game vote starts the next round at once.
            GM.pbase.CmdChat("/next");
            Assert.False(GM.gameOver || GM.GameOver_Canvas.activeSelf);
            Assert.Equal("13", $"{GM.map}{GM.mode}");
            NoExceptions();
        }

        [Fact]
        public void Passes_NoneForAnEndedRound_ARewardGivesItsNumber_EscapeBlocksTheControlsTillLetGo()
        {
            GameObject player = Match.Host("Ada");
            Assert.True(Engine.RunUntil(() => GM.gameOver && GM.Scores.ContainsKey("Ada"), 10f));
            player.GetComponent<PlayerBase>().CmdRegisterScore("Ada", 1000);
            // "/start" on the result screen spawns the player and looks for a pass 2 s later: the
            // ended round left no mode to give one for, 1000 points or not.
            Press("key:return");
            Engine.Type("/start");
            Engine.Step();
            Press("key:return");
            Engine.Run(2.1f);
            Assert.All(GM.multiPass, p => Assert.Null(GameObject.Find(p.name + "(Clone)")));
            // A reward hands out the pass of its number, 2 units in front of the player.
            player.GetComponent<Gamemodes>().CmdReward(2);
            Assert.Equal(player.transform.position + player.transform.forward * 2f, GameObject.Find(GM.multiPass[1].name + "(Clone)").transform.position);

            // Escape held blocks the camera switch, chat camera and crosshairs; let go, they return.
            Player_Controller pc = player.GetComponent<Player_Controller>();
            GameObject crosshairs = player.GetComponent<Shoot>().Crosshairs.gameObject;
            Engine.Key(KeyCode.Escape, true);
            Engine.Step();
            Assert.True(pc.inescape && GM.stat.inescape);
            Assert.False(pc.camswitch.enabled || GM.chatCamera.gameObject.activeSelf || crosshairs.activeSelf);
            Engine.Key(KeyCode.Escape, false);
            Engine.Step();
            Assert.False(pc.inescape || GM.stat.inescape || GM.playerchat.gameObject.activeSelf);
            Assert.True(pc.camswitch.enabled && GM.chatCamera.gameObject.activeSelf && crosshairs.activeSelf);
            NoExceptions();
        }

        [Fact]
        public void J14_Mode1_DeathCubesFall_DronesInvadeFromThePortal_AShotDroneScores_NobodyAliveEndsTheRound()
        {
            GameObject player = Round(3, 125f);
            Assert.Equal((2, 1), (GM.map, GM.mode));
            Func<Round_Hunter[]> drones = () => Object.FindObjectsOfType<Round_Hunter>();
            Func<GameObject[]> cubes = () => Object.FindObjectsOfType<Rigidbody>().Select(r => r.gameObject).Where(g => g.name == "DeathCube(Clone)").ToArray();
            Assert.True(Engine.RunUntil(() => Shown(player), 4f));
            Assert.Empty(cubes());
            // From 120 s left a death cube falls every second; with the player alive the round runs on.
            Assert.True(Engine.RunUntil(() => GM.roundTimer <= 115f, 8f));
            Assert.True(GM.Deathcubedropper.activeSelf && !GM.gameOver && GM.roundTimer > 114f);
            Assert.InRange(cubes().Length, 5, 6);
            // A cube that reaches the player deals its 100 once and is gone.
            GameObject cube = cubes()[0];
            cube.transform.position = player.transform.position;
            Engine.Step();
            Assert.Equal(30f - 100f, player.GetComponent<PlayerStats>().currentShield);
            Assert.True(cube == null);

            // 30 s into the round the invasion starts: a drone out of the portal, the next due in 5 s.
            Assert.True(Engine.RunUntil(() => drones().Length > 0, 21f));
            Assert.Equal(95f, GM.roundTimer, 0);
            Round_Hunter drone = drones().Single();
            Assert.Equal(GM.invasionportal.transform.position, drone.transform.position);
            Assert.Equal(5f, GM.nextdrone);
            // Shot down with the rifle, it is gone and the shooter scores 10.
            Transform cam = player.GetComponent<CameraSwitch>().Camchild.transform;
            drone.transform.position = cam.position + cam.forward * 20f;
            Press("Fire1");
            Assert.True(Engine.RunUntil(() => drone == null, 1f));
            Assert.Equal(10, GM.Scores["Ada"]);
            Assert.True(Engine.RunUntil(() => drones().Length == 1, 5f));

            // Turning spectator (O) leaves nobody alive, which in the last 120 s ends the round at
            // once; the end takes every drone and cube away and stops the waves.
            Press("key:o");
            Assert.True(Engine.RunUntil(() => GM.roundTimer <= 1f, 2.1f));
            Assert.True(Engine.RunUntil(() => GM.gameOver, 1.1f));
            Engine.Step();
            Assert.Empty(drones());
            Assert.Empty(cubes());
            Assert.False(GM.Deathcubedropper.activeSelf || GM.cubedropping);
            Assert.Equal(0f, GM.nextdrone);
            Engine.Run(6f);
            Assert.Empty(drones());
            // (The rifle round's own hit effect comes with the guns' prefabs.)
            Assert.All(Engine.Exceptions, e => Assert.Contains("Weapon1Bullet.OnCollisionEnter", e.StackTrace));
        }

        [Fact]
        public void J15_LavaAndHill_TheTakerScores_TheLavaWaitsWhileTheHillIsTaken_FireballsHomeIn_TheHillMovesAfter30s()
        {
            GameObject player = Round(1, 600f);
            Assert.Equal((3, 2), (GM.map, GM.mode));
            Transform hill = GM.Hill.transform;
            Hill zone = hill.GetComponent<Hill>();
            // The round puts the hill on a hill spawn, 1 or 30 units from its place, and the lava
            // rises 0.15 a second.
            Assert.Contains(hill.position, GameObject.FindGameObjectsWithTag("Hillspawn").Select(s => s.transform.position));
            float lava = GM.lava.transform.position.y;
            Engine.Run(2f);
            Assert.InRange(GM.lava.transform.position.y - lava, 0.29f, 0.31f);
            Assert.True(Engine.RunUntil(() => Shown(player) && player.transform.position.y < 2f, 15f));

            // The one who takes it scores 10 per 25 units of 10 times that distance (at least 10),
            // times 1.25 three times when taken within 30 s: 18 or 22.
            int score = hill.position.x == 0f ? 18 : 22;
            player.transform.position = hill.position + Vector3.up * 0.2f;
            Engine.Step();
            Assert.Equal(score, GM.Scores["Ada"]);
            // Taken, it stops the lava and draws 2 to 6 fireballs; its taker then walks away.
            Assert.False(GM.magma.rise);
            Assert.InRange(GM.fireballs.Count, 2, 6);
            player.transform.position = hill.position + new Vector3(-60f, 0.2f, 0f);
            Engine.Step();
            Assert.Equal("", zone.Name);
            lava = GM.lava.transform.position.y;
            Engine.Run(2f);
            Assert.Equal(lava, GM.lava.transform.position.y);

            // A fireball homes in on the hill, its marker showing once within 40 units.
            Round_Hunter ball = GM.fireballs[0].GetComponent<Round_Hunter>();
            Assert.True(Engine.RunUntil(() => ball.Indicator.graphics.enabled, 15f));
            Assert.InRange(Vector3.Distance(ball.transform.position, hill.position), 30f, 40f);
            Assert.True(ball.Indicator.info.gameObject.activeSelf);
            // A marker with no hunter to tell it the distance shows as the player comes within 40.
            IndicatorUI marker = new GameObject("Marker").AddComponent<IndicatorUI>();
            marker.gameObject.AddComponent<SpriteRenderer>();
            (marker.detectionrangefar, marker.detectionrangeclose, marker.offtimer, marker.noinfo) = (40f, 15f, 3, true);
            marker.transform.position = player.transform.position + Vector3.forward * 30f;
            Assert.True(Engine.RunUntil(() => marker.activate, 0.5f));

            // 30 s after it was taken the hill moves on: no holder, no holding points; the
            // fireballs are gone and the lava rises again. Only the last hill spawn is left above
            // the lava, so it goes there.
            GameObject[] spawns = GM.gmode.hillspawn;
            foreach (GameObject s in spawns.Take(2)) s.transform.position -= Vector3.up * 11f;
            Assert.True(Engine.RunUntil(() => GM.magma.rise, 30f));
            Assert.Equal(spawns[2].transform.position, hill.position);
            Assert.Empty(GM.fireballs);
            Assert.False(zone.hasscored);
            Assert.Equal(score, GM.Scores["Ada"]);
            NoExceptions();
        }

        [Fact]
        public void Hill_AnotherPlayerPassingThrough_LeavesTheHolderHerHoldingBonus()
        {
            GameObject ada = Round(1, 600f);
            GameObject bob = Join("Bob", new Vector3(15f, 1.2f, 15f));
            Transform hill = GM.Hill.transform;
            Assert.True(Engine.RunUntil(() => Shown(ada) && ada.transform.position.y < 2f, 15f));
            ada.transform.position = hill.position + Vector3.up * 0.2f;
            Engine.Step();
            int taken = GM.Scores["Ada"];
            // Bob walks in and out while she holds it: she is still its holder, alone in it, and
            // 30 s after she took it she scores 50 for holding it.
            bob.transform.position = hill.position + new Vector3(1f, 0.2f, 0f);
            Engine.Step();
            bob.transform.position = hill.position + new Vector3(0f, 0.2f, -60f);
            Engine.Step();
            Assert.Equal("Ada", hill.GetComponent<Hill>().Name);
            Assert.True(Engine.RunUntil(() => GM.magma.rise, 35f));
            Assert.Equal(taken + 50, GM.Scores["Ada"]);
            // She steps out, takes it where it moved to and holds it again: 50 again.
            Assert.True(Engine.RunUntil(() => Shown(ada), 5f));
            ada.transform.position = hill.position + new Vector3(0f, 0.2f, 60f);
            Engine.Step();
            ada.transform.position = hill.position + Vector3.up * 0.2f;
            Engine.Step();
            taken = GM.Scores["Ada"];
            Assert.True(Engine.RunUntil(() => GM.magma.rise, 35f));
            Assert.Equal(taken + 50, GM.Scores["Ada"]);
            NoExceptions();
        }
    }
}
