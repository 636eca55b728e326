/*
 * Drives a hosted match through its modes: touchdown with the chip, the lobby's start pads
 * (course, invasion, lava), the arena duel, and chat commands and votes. Tests start either from
 * Mainframe, which waits until the first round shows the host's player, or from the lobby. They
 * then move players with Put, type chat with Say, or call server commands on a joined player's
 * components to stand for that player's client. Touchdown must run before Shoot or CarryToGoal,
 * since both act on the chip it returns. Each step is checked against GameMaster's state through
 * GM.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J16 touchdown, J17 the lobby's modes and arena, J18 chat and votes.</summary>
    public class ModeTests : GameTest
    {
        /// <summary>
        /// Presses a key and steps one frame so the game reads the press before the next input. Say
        /// depends on this to treat its two Returns as separate presses.
        /// </summary>
        static void Key(KeyCode key)
        {
            Press(key);
            Engine.Step();
        }

        /// <summary>Ada types a line into the chat: Return opens it, Return sends it.</summary>
        static void Say(string text)
        {
            // The first Return opens the chat line. The frame stepped after typing lets the text
            // reach the field before the second Return sends it.
            Key(KeyCode.Return);
            Engine.Type(text);
            Engine.Step();
            Key(KeyCode.Return);
        }

        /// <summary>Ada hosting the Mainframe with the others, once the first round has spawned her.</summary>
        static GameObject Mainframe(params string[] others)
        {
            // The step after hosting lets the scene start before anyone joins. Joined players are
            // placed at x = 15, 20, 25 (15 + 5 * i) on z = 15 so that no two copies overlap. The
            // 70 s limit covers the first round ending and the next one spawning the host.
            GameObject ada = Match.Host("Ada");
            Engine.Step();
            for (int i = 0; i < others.Length; i++) Join(others[i], new Vector3(15f + 5f * i, 1.2f, 15f));
            Assert.True(Engine.RunUntil(() => Shown(ada), 70f));
            return ada;
        }

        /// <summary>
        /// Sets the position and steps two frames, so triggers at the new place (pads, markers, the
        /// chip) can react before the caller asserts.
        /// </summary>
        static void Put(GameObject player, Vector3 at)
        {
            player.transform.position = at;
            Engine.Step(2);
        }

        // ---- J16: touchdown ----

        /// <summary>A vote turns the round into touchdown; runs until the chip has fallen and its
        /// virus attacks.</summary>
        static Touchdownchip Touchdown()
        {
            // Sends /mode 3 through the host's own chat command. The 5.1 s run covers the delay
            // before GM.mode becomes 3 and the chip is placed at its spawn point, within 0.1
            // units.
            GM.pbase.CmdChat("/mode 3");
            Engine.Run(5.1f);
            Assert.Equal(3, GM.mode);
            Assert.True(Vector3.Distance(GM.gmode.chipspawn, GM.thechip.transform.position) < 0.1f);
            Touchdownchip chip = GM.thechip.GetComponentInChildren<Touchdownchip>();
            // Shoot and CarryToGoal both need the chip to be attacking, so the chip is given up to
            // 15 s to fall and attack.
            Assert.True(Engine.RunUntil(() => chip.attacking, 15f));
            return chip;
        }

        /// <summary>A round of the shooter's rifle that reaches the chip's trigger (beside its body);
        /// runs until the round is gone.</summary>
        static void Shoot(GameObject shooter, Touchdownchip chip)
        {
            // Puts the round 0.15 past the right face of the chip's box and 0.5 above its centre,
            // so it meets the trigger rather than the body. For example, a box spanning x 0..1
            // with centre y 0.5 puts the round at x 1.15, y 1.0.
            Bounds body = GM.thechip.GetComponent<BoxCollider>().bounds;
            Vector3 at = new Vector3(body.max.x + 0.15f, body.center.y + 0.5f, body.center.z);
            GameObject round = Object.Instantiate(shooter.GetComponent<Shoot>().Projectile, at, Quaternion.identity);
            // Waits for Unity's destroyed-object == null, so the round has hit before the caller
            // asserts on the chip.
            Assert.True(Engine.RunUntil(() => round == null, 2f));
        }

        /// <summary>Ada steps onto the chip and runs with it to the goal, until it leaves her.</summary>
        static void CarryToGoal(GameObject ada, Touchdownchip chip)
        {
            // Sets the player at the chip's x and z but at height 1.2, so the pickup happens by
            // stepping onto it. The facing is flattened to the horizontal so forward input walks
            // straight at the goal. Vertical is reset at the end so later steps do not keep
            // walking.
            Vector3 at = chip.transform.position;
            Put(ada, new Vector3(at.x, 1.2f, at.z));
            Assert.True(chip.pickedup);
            Assert.Equal("Ada", chip.Name);
            Vector3 way = GM.Goal.transform.position - ada.transform.position;
            ada.transform.rotation = Quaternion.LookRotation(new Vector3(way.x, 0f, way.z));
            Engine.Axis("Vertical", 1f);
            // The chip leaving its carrier marks the touchdown, and the walk gets 10 s.
            Assert.True(Engine.RunUntil(() => !chip.pickedup, 10f));
            Engine.Axis("Vertical", 0f);
        }

        [Fact]
        public void J16_Touchdown_TheChipAttacks_AShotDisarmsIt_ItsCarrierScoresAtTheGoal()
        {
            // The drop in shield over 1.1 s shows that the attacking virus has targeted the host's
            // player.
            GameObject ada = Mainframe();
            Touchdownchip chip = Touchdown();
            TouchdownGoal goal = GM.Goal.GetComponent<TouchdownGoal>();
            Assert.True(goal.onoff);
            Assert.Contains(goal.transform.position, GameObject.FindGameObjectsWithTag("Goalspawn").Select(g => g.transform.position));
            Assert.Same(ada.transform, chip.virusprotocol.target);
            PlayerStats stats = ada.GetComponent<PlayerStats>();
            float shield = stats.currentShield;
            Engine.Run(1.1f);
            Assert.True(stats.currentShield < shield);

            // A shot while the chip attacks disarms it, which shows as neutral being enabled.
            Shoot(ada, chip);
            Assert.True(chip.neutral.enabled);
            // Within 15 s of the goal's 60 s move, a touchdown earns the fast bonus: 10 x (1 + 3 + 2 + 5).
            Assert.True(Engine.RunUntil(() => goal.goaltimer > 59f, 60f));
            CarryToGoal(ada, chip);
            Assert.Equal(110, GM.Scores["Ada"]);
            // After scoring, the chip is parked at y 300 (within 0.5) and carries no name.
            Assert.Equal(300f, GM.thechip.transform.position.y, 0);
            Assert.Null(chip.Name);
            NoExceptions();
        }

        [Fact]
        public void Touchdownchip_CarrierDeathDropsItArmed_5sLaterItAttacks_TheNextCarrierScoresWithAnAssist()
        {
            // Player objects are named after their players, so the joined copy is found by name.
            GameObject ada = Mainframe("Bob");
            GameObject bob = GameObject.Find("Bob");
            Touchdownchip chip = Touchdown();
            Shoot(ada, chip);

            // Bob's own client picks it up; then a blast kills him.
            bob.GetComponent<Gamemodes>().Cmdattach(GM.players.IndexOf(bob.transform));
            // One step lets the attach reach the chip, which then sits exactly at the carrier's
            // chest bone.
            Engine.Step();
            Assert.Equal("Bob", chip.Name);
            Assert.Equal(bob.transform.Find("Player/Soldier/Hips/Abdomen/Spine/Chest").position, GM.thechip.transform.position);
            // 200 damage from the map kills the carrier. The chip drops, and its Rigidbody turns
            // non-kinematic so it falls under physics.
            bob.GetComponent<PlayerStats>().TakeDamage(200, "Map", "BOOM");
            Engine.Step();
            Assert.False(chip.pickedup);
            Assert.False(GM.thechip.GetComponent<Rigidbody>().isKinematic);

            // Armed again: a shot before its virus attacks does not disarm it.
            float dropped = Engine.Time;
            // This shot comes after the drop but before the attack, and it leaves neutral off.
            Shoot(ada, chip);
            Assert.False(chip.neutral.enabled);
            Assert.True(Engine.RunUntil(() => chip.attacking, 5f));
            // The attack begins 4.95 to 5.1 s after the death frame, which gives a re-arm delay of
            // about 5 s.
            Assert.InRange(Engine.Time - dropped, 4.95f, 5.1f);
            // This shot lands during the attack and disarms the chip again, so the host can take
            // it.
            Shoot(ada, chip);
            // Ada takes it, dies with it and takes it again: Bob stays the one before, once.
            Put(ada, new Vector3(chip.transform.position.x, 1.2f, chip.transform.position.z));
            // Dying while carrying drops the chip once more. The 8 s wait covers the host showing
            // again and the chip attacking again.
            ada.GetComponent<PlayerStats>().TakeDamage(200, "Map", "BOOM");
            Assert.True(Engine.RunUntil(() => chip.attacking && Shown(ada), 8f));
            // Disarms the chip before the final carry.
            Shoot(ada, chip);

            // 10 x (1 + 2 + 5) for the carrier, 10 x (1 + 5) for the one before.
            CarryToGoal(ada, chip);
            Assert.Equal(80, GM.Scores["Ada"]);
            // The joined player's 60 shows that the previous carrier is counted once, even though
            // the host carried the chip twice in between.
            Assert.Equal(60, GM.Scores["Bob"]);
            NoExceptions();
        }

        // ---- J17: the lobby's modes ----

        [Fact]
        public void J17_LobbyCourse_APadStartsIt_EachMarkerScoresItsLeg_TheLastEndsTheLobbyGame()
        {
            // Stepping onto the Startmode3 pad starts the course for this player alone, with a 600
            // s clock and the marker on the first waypoint.
            GameObject ada = Lobby("Ada");
            Put(ada, GameObject.Find("Startmode3").transform.position);
            Assert.Equal(3, GM.mode);
            Assert.Equal(ada.transform, GM.course.Single());
            Assert.Equal(600f, GM.roundTimer, 0);
            Transform marker = GM.Waypoint.transform;
            Transform[] points = marker.GetComponent<Theway>().waypoints.waypoints;
            Assert.Equal(points[0].position, marker.position);
            Assert.True(Engine.RunUntil(() => Shown(ada), 5f));

            // Each leg: onto the marker's platform, then into the marker once its guard has gone;
            // it scores what it returns.
            int Leg()
            {
                // The first Put lands on the platform, 3 units toward -x and 0.3 up. The 3 s wait
                // lets the guard leave. The second Put enters the marker, and the score difference
                // is that leg's points.
                Put(ada, marker.position + new Vector3(-3f, 0.3f, 0f));
                Engine.Run(3f);
                int before = GM.Scores["Ada"];
                Put(ada, marker.position + new Vector3(0f, 0.3f, 0f));
                return GM.Scores["Ada"] - before;
            }
            // Array initialisers run in order, so the legs are run first, then second.
            int[] legs = { Leg(), Leg() };
            // The first leg began on the floor, which restarts the floor timer; the second never
            // touched it: 200 / (t / 1.5) * (t / 1.5).
            Assert.InRange(legs[0], 1, 198);
            // Worked from the formula: when the floor timer never restarted the leg earns the full
            // 200 (199 allows rounding), while the first leg earns less, 1 to 198.
            Assert.InRange(legs[1], 199, 200);
            // No object tagged Toys is left after the two legs.
            Assert.Empty(GameObject.FindGameObjectsWithTag("Toys"));

            // 5 s after the last leg the marker hides. 1.1 s later the lobby game ends: mode 0,
            // gamemodeon off, the round timer stopped and the blue mode marker hidden.
            Engine.Run(5f);
            Assert.False(GM.Waypoint.activeSelf);
            Engine.Run(1.1f);
            Assert.Equal(0, GM.mode);
            Assert.False(GM.gamemodeon);
            Assert.True(GM.pbase.roundtima.stop);
            Assert.False(ada.GetComponent<Gamemodes>().modemarkerBlue.gameObject.activeSelf);

            // A second course starts again at the first marker; its clock ends it after one leg,
            // and a third starts at the first marker too.
            Put(ada, GameObject.Find("Startmode3").transform.position);
            Assert.Equal(points[0].position, marker.position);
            Leg();
            // One leg moves the marker on to the second waypoint.
            Assert.Equal(points[1].position, marker.position);
            // The 600 s course clock ends the mode, and 601 s gives a margin of one second.
            Assert.True(Engine.RunUntil(() => GM.mode == 0, 601f));
            Assert.False(GM.Waypoint.activeSelf);
            // A third start begins at the first waypoint again, after a course that the clock
            // ended rather than the last marker.
            Put(ada, GameObject.Find("Startmode3").transform.position);
            Assert.Equal(3, GM.mode);
            Assert.Equal(points[0].position, marker.position);
            NoExceptions();
        }

        [Fact]
        public void TriangleGuard_AppearsAtTheMarker_RoamsAfter2s_HurtsWhoTouchesIt_AShotDestroysIt()
        {
            GameObject ada = Lobby("Ada");
            Put(ada, GameObject.Find("Startmode3").transform.position);
            Triangle_Guard guard = Object.FindObjectOfType<Triangle_Guard>();
            Transform marker = GM.Waypoint.transform;
            // The guard faces from the marker toward a point 20 units above the second waypoint,
            // within 1 degree.
            Vector3 next = marker.GetComponent<Theway>().waypoints.waypoints[1].position + Vector3.up * 20f;
            Assert.Equal(0f, Vector3.Angle(guard.transform.root.forward, next - marker.position), 1);
            // 1.5 s in, the guard is still on the marker. Once the player shows and another 2.1 s
            // pass, it has roamed more than 3 units away.
            Engine.Run(1.5f);
            Assert.Equal(marker.position, guard.transform.position);
            Assert.True(Engine.RunUntil(() => Shown(ada), 5f));
            Engine.Run(2.1f);
            Assert.True(Vector3.Distance(marker.position, guard.transform.position) > 3f);

            // 50 a physics step: the first takes the shield, the next (the shield hook having seen
            // it gone) the rest of her life.
            Put(ada, guard.transform.position);
            // Two steps in the guard's place are enough to kill: the first empties the shield and
            // the second takes the life.
            Assert.True(ada.GetComponent<PlayerStats>().dead);
            Put(ada, marker.position + new Vector3(-3f, 0.3f, 0f));
            // The explosion is read before the shot, because the shot destroys the guard.
            // Afterwards the explosion stands unparented and active.
            Transform explosion = guard.Explosion.transform;
            // A rifle round spawned inside the guard destroys it within two steps.
            Object.Instantiate(ada.GetComponent<Shoot>().Projectile, guard.transform.position, Quaternion.identity);
            Engine.Step(2);
            Assert.True(guard == null);
            Assert.Null(explosion.parent);
            Assert.True(explosion.gameObject.activeSelf);
            NoExceptions();
        }

        [Fact]
        public void LobbyPads_InvadersStartTheInvasion_NoOtherPadWhileItRuns()
        {
            GameObject ada = Lobby("Ada");
            // The Startmode1 pad sets mode 1, lists the player as the only invader, turns invasion
            // mode on and opens the portal.
            Put(ada, GameObject.Find("Startmode1").transform.position);
            Assert.Equal(1, GM.mode);
            Assert.Equal(ada.transform, GM.invaderlist.Single());
            Assert.True(GM.dman.invasionmode);
            Assert.True(GM.invasionportal.activeSelf);
            Assert.True(Engine.RunUntil(() => Shown(ada), 5f));
            // While mode 1 runs, the Startmode3 pad has no effect: the course list stays empty and
            // the marker stays hidden.
            Put(ada, GameObject.Find("Startmode3").transform.position);
            Assert.Equal(1, GM.mode);
            Assert.Empty(GM.course);
            Assert.False(GM.Waypoint.activeSelf);
        }

        [Fact]
        public void LobbyPads_LavaRisesAndTheHillMovesToAHillSpawn()
        {
            GameObject ada = Lobby("Ada");
            // The Startmode2 pad sets mode 2, lists the player for lava, turns the magma on and
            // moves the hill onto one of the Hillspawn-tagged positions.
            Put(ada, GameObject.Find("Startmode2").transform.position);
            Assert.Equal(2, GM.mode);
            Assert.Equal(ada.transform, GM.lavalist.Single());
            Assert.True(GM.magma.onoff);
            Assert.Contains(GM.Hill.transform.position, GameObject.FindGameObjectsWithTag("Hillspawn").Select(h => h.transform.position));
            NoExceptions();
        }

        [Fact]
        public void Arena_TwoChallengersTakeTheSeats_TheDuelWallsUp_AKOFreesTheSeat()
        {
            GameObject ada = Lobby("Ada");
            GameObject bob = Join("Bob", new Vector3(5f, 1.2f, 5f));
            Engine.Step();
            // Both entries and both K.O.s are written to this one announcement text.
            UnityEngine.UI.Text announcement = GM.Arena.GetComponent<Arena>().announcement;

            // Ada walks in and out; Bob's client sends his commands.
            ada.transform.position = GM.Arena.transform.position;
            // The host enters by position alone. The joined player enters by calling CmdArena on
            // its own Gamemodes, which stands for its client.
            Engine.Step();
            Assert.Equal("Ada enters the arena", announcement.text);
            bob.GetComponent<Gamemodes>().CmdArena("Bob");
            Assert.Equal(("Ada", "Bob"), (GM.player1, GM.player2));
            Assert.Equal("Bob enters the arena", announcement.text);
            Assert.Equal(4, GM.mode);
            Assert.True(GM.arenabattle);
            Assert.True(GM.Arenawall.activeSelf);
            // With both seats filled, mode 4, the battle flag and the wall are on, but the wall's
            // sphere collider stays off.
            Assert.False(GM.Arenawall.GetComponent<SphereCollider>().enabled);

            // Leaving empties the second seat to "" and ends the battle but not the mode. The host
            // walking out to z = -50 then resets the mode to 0 and takes the wall down.
            bob.GetComponent<Gamemodes>().CmdArenaleave("Bob");
            Assert.Equal("Bob K.O.", announcement.text);
            Assert.Equal(("Ada", ""), (GM.player1, GM.player2));
            Assert.False(GM.arenabattle);
            ada.transform.position = new Vector3(0f, 1.2f, -50f);
            Engine.Step();
            Assert.Equal("Ada K.O.", announcement.text);
            Assert.Equal(0, GM.mode);
            Assert.False(GM.Arenawall.activeSelf);
            // The announcement hides about 3 s after the last K.O.
            Engine.Run(3.1f);
            Assert.False(announcement.gameObject.activeSelf);
            NoExceptions();
        }

        // ---- J18: chat and votes ----

        [Fact]
        public void J18_Chat_ReturnOpensTheLine_VotesReachGameMaster_HalfThePlayersChangeTheMap()
        {
            GameObject ada = Mainframe("Bob", "Cy", "Dan");
            // Return opens the chat field. The typed text shows in it, and the second Return
            // closes it and logs the line as "name: text".
            Key(KeyCode.Return);
            Assert.True(GM.playerchat.gameObject.activeSelf);
            Engine.Type("hello");
            Engine.Step();
            Assert.Equal("hello", GM.playerchat.GetComponentInChildren<UnityEngine.UI.Text>().text);
            Key(KeyCode.Return);
            Assert.False(GM.playerchat.gameObject.activeSelf);
            Assert.Equal("Ada: hello", GM.chatText.chatlog.text);

            // Four players: two votes carry it, and the map changes 5 s later.
            Say("/map 1");
            // One of four votes: the count is 1 and the map stays at 3.
            Assert.Equal(1, GM.Votecount);
            Assert.Equal(3, GM.map);
            // The joined player's /map 1 makes two votes of four, which is half and carries it, so
            // the count resets to 0.
            GameObject.Find("Bob").GetComponent<PlayerBase>().CmdChat("/map 1");
            Assert.Equal(0, GM.Votecount);
            Engine.Run(5.1f);
            // 5.1 s later map 1 is active: NVMap on and Monolith off. The chat log still holds
            // only the first line, so the vote commands are not logged.
            Assert.Equal(1, GM.map);
            Assert.True(GM.NVMap.activeSelf);
            Assert.False(GM.Monolith.activeSelf);
            Assert.Equal("Ada: hello", GM.chatText.chatlog.text);
            NoExceptions();
        }

        [Fact]
        public void Kick_ShowsTheVote_AndEndsThePlayersConnection_ANameNotPlayingIsNoVote()
        {
            Mainframe("Bob", "Cy");
            GameObject cy = GameObject.Find("Cy");
            // Names that are not playing raise no vote. Zed is unknown, and Cyd only begins with a
            // player's name.
            Say("/kick on Zed");
            Say("/kick on Cyd");
            Assert.Equal(0, GM.Votecount);
            Assert.False(GM.voter.votetext.gameObject.activeSelf);

            // Three players: one vote is not half of them, a second carries it.
            Say("/kick on Cy");
            Assert.Equal("Vote to kick Cy", GM.voter.votetext.text);
            Assert.True(GM.voter.votetext.gameObject.activeSelf);
            // One vote of three is under half, so the player is still there after a step.
            Engine.Step();
            Assert.True(cy != null);
            // The second vote carries it, and after a step the kicked player's object is destroyed
            // while the voter's remains.
            GameObject.Find("Bob").GetComponent<PlayerBase>().CmdChat("/kick on Cy");
            Engine.Step();
            Assert.True(cy == null);
            Assert.NotNull(GameObject.Find("Bob"));
            NoExceptions();
        }

        [Fact]
        public void VoteEndGame_ShowsTheVote_AndSendsNext_WhichHalfThePlayersCarry()
        {
            Mainframe("Bob", "Cy", "Dan");
            // The VoteEndButton counts as the first vote and shows the vote text. The joined
            // player's /next is the second vote of four, which resets the count. The text hides
            // after 5.1 s.
            Click("VoteEndButton");
            Assert.Equal("Vote to end the game", GM.voter.votetext.text);
            Assert.Equal(1, GM.Votecount);
            GameObject.Find("Bob").GetComponent<PlayerBase>().CmdChat("/next");
            Assert.Equal(0, GM.Votecount);
            Engine.Run(5.1f);
            Assert.False(GM.voter.votetext.gameObject.activeSelf);
        }

        [Fact]
        public void ChatStart_OnTheResultScreen_SpawnsTheTyperAtOnce_NotDuringARound()
        {
            GameObject ada = Match.Host("Ada");
            GameObject body = ada.transform.Find("Player").gameObject;
            Engine.Step();
            // The host waits up to 10 s for the result screen, when gameOver is set.
            Assert.True(Engine.RunUntil(() => GM.gameOver, 10f));
            // On the result screen, /start spawns the typer within 1 s and shows the end timer.
            // Nothing is written to the chat log.
            Say("/start");
            Assert.True(Engine.RunUntil(() => body.activeSelf, 1f));
            Assert.True(GM.modeinfo.endTimer.gameObject.activeSelf);
            Assert.Equal("", GM.chatText.chatlog.text);

            // During a round it does nothing.
            Assert.True(Engine.RunUntil(() => !GM.gameOver && body.activeSelf, 70f));
            // During a round the player is set at the origin. /start then leaves the position and
            // the end timer untouched.
            Put(ada, new Vector3(0f, 1.2f, 0f));
            Say("/start");
            Assert.True(ada.transform.position.x == 0f && ada.transform.position.z == 0f);
            Assert.False(GM.modeinfo.endTimer.gameObject.activeSelf);
        }
    }
}
