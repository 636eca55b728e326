using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>J19 map features and J20 Multipass, in a hosted match on the Monolith map (the first
    /// round's map) with the local player spawned and landed.</summary>
    public class WorldTests : GameTest
    {
        static GameObject Spawned() => Landed(Match.Host("Ada"));

        static GameObject Landed(GameObject player)
        {
            Spawned(player);
            Engine.Run(4f);
            return player;
        }

        static void Put(GameObject player, float x, float z)
        {
            player.transform.position = new Vector3(x, 1.2f, z);
            Engine.Step();
        }

        static void Walk(float seconds)
        {
            Engine.Axis("Vertical", 1f);
            Engine.Run(seconds);
            Engine.Axis("Vertical", 0f);
        }

        /// <summary>
        /// Heights of every object tagged MovingRocks. The tests compare them with rest height 2
        /// and the raised range 11.5 to 12.
        /// </summary>
        static float[] Heights() => GameObject.FindGameObjectsWithTag("MovingRocks").Select(r => r.transform.position.y).ToArray();

        [Fact]
        public void J19_MonolithZone_PlayersInsideCharge_RocksFloat_EmptyZoneDrains_RocksReturn()
        {
            // Hosted but not landed yet; the zone is captured before the rounds are advanced.
            GameObject player = Match.Host("Ada");
            MonolithTriggerZone zone = GameMaster.GM.antigrav;
            Engine.Run(10f);
            // Joining changed the map; resting rocks stay put.
            Assert.All(Heights(), y => Assert.Equal(2f, y));
            // The ring is charged in the second round (touchdown): in the first, the lava round, the
            // lava tops the floor 30 s in and bounces whoever stands on it out of the ring.
            GameMaster.GM.timeLimit = 1f;
            // A 1 s limit ends the current round quickly. The limit is restored once mode 2
            // starts, so mode 3, awaited for up to 62 s, lasts the rest of the test.
            Assert.True(Engine.RunUntil(() => GameMaster.GM.mode == 2, 60f));
            GameMaster.GM.timeLimit = 600f;
            Assert.True(Engine.RunUntil(() => GameMaster.GM.mode == 3, 62f));
            Landed(player);

            // A second, non-local player is placed beside the local one, so the zone counts two
            // players.
            GameObject other = StandIn.Network.AddPlayer(Host.MainframeScene.Player, false, new Vector3(2f, 1.2f, 60f));
            Put(player, -2f, 60f);
            Assert.Equal(2, zone.playercount);
            // Charging is awaited for up to 101 s. When it is done, the slider equals the charge
            // timer, and three more seconds lift every rock to between 11.5 and 12.
            Assert.True(Engine.RunUntil(() => zone.done, 101f));
            Assert.Equal(zone.chargetimer, zone.TriggerSlider.value);
            Engine.Run(3f);
            Assert.All(Heights(), y => Assert.InRange(y, 11.5f, 12f));
            Assert.Same(zone, GameMaster.GM.sync.antigrav);

            // Both players leave, so the count drops to zero. The charge then drains until done
            // clears, the timer is back at 0, and the rocks settle to between 2 and 2.5.
            Put(player, -20f, 40f);
            other.transform.position = new Vector3(20f, 1.2f, 40f);
            Engine.Step();
            Assert.Equal(0, zone.playercount);
            Assert.True(Engine.RunUntil(() => !zone.done, 70f));
            Assert.Equal(0f, zone.chargetimer);
            Engine.Run(3f);
            Assert.All(Heights(), y => Assert.InRange(y, 2f, 2.5f));

            // A client takes the zone and wall state that the host's player relays on its copy of
            // that player, which is not its local player.
            GameStateSync relay = other.GetComponent<GameStateSync>();
            // The count comes from the message, here 3, and not from who stands in the ring.
            // Rpcsyncwalls with index 0 and false hides wall 0.
            relay.Rpcsyncgrav(50f, false, 3);
            Assert.Equal(3, zone.playercount);
            relay.Rpcsyncwalls(0, false);
            Assert.False(GameMaster.GM.wallbreak.walls[0].activeSelf);
            NoExceptions();
        }

        [Fact]
        public void Shots_BreakTheWallForAMinute_KnockDownTheTarget_TrailsSweptAway()
        {
            GameObject player = Spawned();
            // There are two walls; the first shot deactivates only the first.
            GameObject[] walls = GameMaster.GM.wallbreak.walls;
            Practice_Target target = Object.FindObjectOfType<Practice_Target>();
            // Off the middle of the lane, where the practice range's railgun pickup (at z 10) would
            // catch the aim ray short of the wall.
            Put(player, -62f, 5f);
            Press("Fire1");
            Engine.Step();
            Assert.Equal(new[] { true, false }, walls.Select(w => w.activeSelf));
            // After a second, the next shot hides the target's mesh and collider (scol). Two
            // seconds later, objects tagged Todelete exist.
            Engine.Run(1f);
            Press("Fire1");
            Engine.Step(2);
            Assert.False(target.meshrender.enabled || target.scol.enabled);
            Engine.Run(2f);
            Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Todelete"));

            // A minute later both walls are back, the target is whole again, and every Todelete
            // object is gone.
            Engine.Run(60f);
            Assert.All(walls, w => Assert.True(w.activeSelf));
            Assert.True(target.meshrender.enabled && target.scol.enabled);
            // Its board is solid again, so shots that meet it knock it down again.
            Assert.True(target.bcol.enabled);
            Assert.Empty(GameObject.FindGameObjectsWithTag("Todelete"));
        }

        [Fact]
        public void LazerBeam_HurtsWhoStandsInIt_Turret_PatrolsSeesFires_DiesWithItsLight()
        {
            GameObject player = Spawned();
            PlayerStats stats = player.GetComponent<PlayerStats>();
            LazerBeam lazer = Object.FindObjectOfType<LazerBeam>();
            // The beam ends one unit before the block it hits (its face at z = -20.5).
            Assert.Equal(-21.5f, lazer.line.positions[1].z, 1);
            Put(player, 60f, -30f);
            // Health and shield are summed, so the checks hold whichever of the two absorbs the
            // damage.
            float life = stats.currentHealth + stats.currentShield;
            // Damage must begin within 1.1 s, and after 1.05 s more the total loss is exactly 20.
            // The beam now ends at z -31.65, at the player instead of the block.
            Assert.True(Engine.RunUntil(() => stats.currentHealth + stats.currentShield < life, 1.1f));
            Engine.Run(1.05f);
            Assert.Equal(life - 20f, stats.currentHealth + stats.currentShield);
            Assert.Equal(-31.65f, lazer.line.positions[1].z, 2);

            Turret turret = GameObject.Find("Turret_Turtle(Clone)").GetComponent<Turret>();
            Vector3 from = turret.transform.position;
            // In one second the turret patrols 4 units, rounded to whole units.
            Engine.Run(1f);
            Assert.Equal(4f, Vector3.Distance(from, turret.transform.position), 0);
            // Standing at the turret's x at z 30 makes it detect and target this player, and
            // damage must follow within 2 s. Moving far off clears both detected and shoot.
            Put(player, turret.transform.position.x, 30f);
            Assert.True(turret.detected);
            Assert.Same(player.transform, turret.Player);
            // Its rounds are the map's, as the laser's are: they hurt in the lava round too.
            life = stats.currentHealth + stats.currentShield;
            Assert.True(Engine.RunUntil(() => stats.currentHealth + stats.currentShield < life, 2f));
            Put(player, -60f, 0f);
            Assert.False(turret.detected || turret.shoot);

            GameObject light = GameObject.Find("Light");
            // The light sits at the turret. Calling Die on the core removes both within two steps,
            // while the explosion is left unparented.
            Assert.Equal(turret.transform.position, light.transform.position);
            turret.transform.Find("Turret_core").GetComponent<Turret_Weak>().Die();
            Engine.Step(2);
            Assert.True(turret == null && light == null);
            Assert.True(GameObject.Find("Explosion").transform.parent == null);
            NoExceptions();
        }

        [Fact]
        public void Signs_BattleArea_Debris_Props_Footsteps()
        {
            GameObject player = Spawned();
            Wallet wallet = player.GetComponent<Wallet>();
            // The feet audio has played once, on landing.
            AudioSource steps = player.transform.Find("Player/Soldier/Feet").GetComponent<AudioSource>();
            Assert.Single(steps.played);
            // A landing a stride or more on is the next step.
            Press("Jump");
            // A jump followed by 1.5 s of walking adds exactly one more footstep.
            Walk(1.5f);
            Assert.Equal(2, steps.played.Count);
            // The map's reflection probe has rendered at least once.
            Assert.True(GameMaster.GM.probe.probe.renders > 0);
            Text sign = Find<Text>("Sign/InfoPanel");
            // The sign's text follows the player's position: the ring hint at z 40, and Monolith
            // ten units lower.
            Put(player, -60f, 40f);
            Assert.Equal("Stand in the ring to raise the rocks", sign.text);
            Put(player, -60f, 30f);
            Assert.Equal("Monolith", sign.text);
            Put(player, -40f, 40f);
            // The coin's visual is hidden, and the coin hangs under the Monolith.
            Assert.False(GameObject.Find("TheCoin").GetComponent<TheCoin>().Coin.activeSelf);
            Assert.Equal(GameMaster.GM.Monolith.transform, GameObject.Find("TheCoin").transform.parent);
            Transform fan = GameObject.Find("Fan").transform, rotor = GameObject.Find("Rotor").transform;
            float turn = fan.eulerAngles.y, spin = rotor.localEulerAngles.y;
            Engine.Run(0.5f);
            // Angles are wrapped into 0 to 360 before comparing. Over half a second the fan turns
            // 50 degrees and the rotor 180 degrees locally, which is 100 and 360 degrees a second.
            Assert.Equal(50f, (fan.eulerAngles.y - turn + 360f) % 360f, 0);
            Assert.Equal(180f, (rotor.localEulerAngles.y - spin + 360f) % 360f, 0);

            // Leaving the battle area warns in mode 1 only.
            Put(player, 0f, 95f);
            Walk(1f);
            Assert.Equal("", wallet.Requirementwarning.text);
            // Starting mode 1 shows the drone warning at once. After four seconds the same walk
            // out shows the leaving warning.
            GameMaster.GM.gmode.Rpcinitialize(3, 1);
            Assert.Equal("Drones invading in 30 seconds", wallet.Requirementwarning.text);
            Engine.Run(4f);
            Put(player, 0f, 95f);
            Walk(1f);
            Assert.Equal("Leaving battle area", wallet.Requirementwarning.text);
            NoExceptions();

            // Mode 3 lays the debris, moved by the offset the server sends.
            GameObject debris = GameMaster.GM.Fallensky.GetComponent<Fallenskydebris>().debris;
            // The offset is applied after a step, and returning to mode 1 hides the debris.
            GameMaster.GM.gmode.Rpcinitialize(3, 3);
            GameMaster.GM.gmode.Rpcdebrispos(new Vector3(3f, 0f, -2f));
            Engine.Step();
            Assert.Equal(new Vector3(3f, 0f, -2f), debris.transform.position);
            GameMaster.GM.gmode.Rpcinitialize(3, 1);
            Assert.False(debris.activeSelf);
        }

        [Fact]
        public void Watertrigger_SwapsTheWaterForTheLocalPlayer_AboveQualityTwo()
        {
            GameObject player = Spawned();
            Watertrigger water = Object.FindObjectOfType<Watertrigger>();
            GameObject flat = water.Flatwater.gameObject, detailed = water.Sexywater.gameObject;
            // This second player is not local and stands at the trigger spot, so the detailed
            // water stays on.
            Join("Bob", new Vector3(-80f, 1.2f, 40f));
            Engine.Step();
            Assert.True(detailed.activeSelf);
            // The local player entering switches to flat water, and leaving switches back to
            // detailed.
            Put(player, -80f, 40f);
            Assert.Equal((true, false), (flat.activeSelf, detailed.activeSelf));
            Put(player, -80f, 20f);
            Assert.Equal((false, true), (flat.activeSelf, detailed.activeSelf));

            // At Quality 2, entering no longer swaps, so the detailed water stays active.
            SettingsControl.settings.Quality = 2;
            Put(player, -80f, 40f);
            Assert.True(detailed.activeSelf);
            NoExceptions();
        }

        [Fact]
        public void J20_Multipass_GateShutWithoutIt_VictoryPassOpensGateAndRailgun_ReadBackNextStart()
        {
            GameObject player = Spawned();
            Wallet wallet = player.GetComponent<Wallet>();
            Equipment gear = player.GetComponent<Equipment>();
            // Walking at the gate without a pass shows the requirement warning and stops the
            // player between z -31 and -29. The pickup spot then yields nothing, so the rifle
            // stays equipped.
            Put(player, -60f, -40f);
            Walk(1.5f);
            Assert.Equal("Multipass required", wallet.Requirementwarning.text);
            Assert.InRange(player.transform.position.z, -31f, -29f);
            Put(player, -40f, -30f);
            Assert.Equal("rifle", gear.equippedweapon);

            // Victory without a registered score spawns no Multipass_r1. After a score of 1000 is
            // registered, the second Victory yields the pass, which a short walk picks up.
            GameMaster.GM.Victory();
            Assert.Null(GameObject.Find("Multipass_r1(Clone)"));
            GameMaster.GM.pbase.CmdRegisterScore("Ada", 1000);
            Put(player, -60f, -50f);
            GameMaster.GM.Victory();
            Walk(0.3f);
            Assert.Equal(("r1", "r1", "r1"), (wallet.clearance, GameMaster.GM.clearance, PlayerPrefs.GetString("Multipass")));
            Assert.Same(player.transform, wallet.multipass.parent);
            // Unlock and end times are stored as date strings that parse back; the pass runs 7
            // days, to three decimals.
            TimeSpan runs = DateTime.Parse(PlayerPrefs.GetString("Multipassendtime")) - DateTime.Parse(PlayerPrefs.GetString("Multipassunlocktime"));
            Assert.Equal(7.0, runs.TotalDays, 3);
            // With the pass the gate opens: after two seconds the player is past z -25, DoorOpen
            // is active, and the pickup now gives the railgun.
            Walk(2f);
            Assert.True(player.transform.position.z > -25f);
            Assert.True(GameObject.Find("DoorOpen").activeSelf);
            Put(player, -40f, -30f);
            Assert.Equal("railgun", gear.equippedweapon);

            // The next start: the title opens the pass's gear, and the wallet reads the pass back.
            Engine.Reset();
            global::Host.Scenes.Register();
            Engine.Load(1);
            // Of the three items, only rotateshield is unlocked, and the pass icon is fully
            // opaque.
            Assert.Equal(new[] { false, true, false }, new[] { "pulseclear", "rotateshield", "boostpad" }.Select(i => Find<Button>("Item_" + i).interactable));
            Assert.Equal(1f, Find<Image>("Multipass_r1/Icon").color.a);
            wallet = Match.Host("Ada").GetComponent<Wallet>();
            // The wallet reads the pass within 12 s; Days becomes nonzero and the warning shows 6
            // days remaining.
            Assert.True(Engine.RunUntil(() => wallet.Days != 0, 12f));
            Assert.Equal("Multipass 6\n days remaining", wallet.Requirementwarning.text);
            Assert.True(wallet.MultipassR.gameObject.activeSelf);
            Assert.Equal("r1", GameMaster.GM.clearance);
            NoExceptions();
        }

        [Fact]
        public void Wallet_ExpiredPass_ClearedWithAWarning_PickupAndGearStayShut()
        {
            PlayerPrefs.SetString("Multipass", "r1");
            // The times are written with DateTime.ToString, the same form parsed back elsewhere:
            // unlocked eight days ago and ended one day ago.
            PlayerPrefs.SetString("Multipassunlocktime", DateTime.Now.AddDays(-8).ToString());
            PlayerPrefs.SetString("Multipassendtime", DateTime.Now.AddDays(-1).ToString());
            GameObject player = Match.Host("Ada");
            Wallet wallet = player.GetComponent<Wallet>();
            Assert.True(Engine.RunUntil(() => wallet.Days != 0, 12f));
            Assert.Equal("Multipass expired", wallet.Requirementwarning.text);
            // An expired pass clears the clearance in all three places and hides MultipassR. The
            // pickup then gives nothing, and rotateshield stays locked on the title.
            Assert.Equal(("", "", ""), (wallet.clearance, GameMaster.GM.clearance, PlayerPrefs.GetString("Multipass")));
            Assert.False(wallet.MultipassR.gameObject.activeSelf);

            Put(Landed(player), -40f, -30f);
            Assert.Equal("rifle", player.GetComponent<Equipment>().equippedweapon);
            NoExceptions();
            Engine.Load(1);
            Assert.False(Find<Button>("Item_rotateshield").interactable);
        }

        [Fact]
        public void MainframePass_RunsOneDay_OpensThePlanetarium_OneToggleAVisit()
        {
            GameObject player = Spawned();
            Planetarium dome = Object.FindObjectOfType<Planetarium>();
            // Away from its entrance the dome is off. Walking in near z -3 takes the mainframe
            // pass, clearance z1, which runs one day.
            Put(player, -80f, -30f);
            Assert.False(dome.on);
            Put(player, -80f, -3f);
            Walk(0.5f);
            Assert.Equal("z1", GameMaster.GM.clearance);
            TimeSpan runs = DateTime.Parse(PlayerPrefs.GetString("Multipassendtime")) - DateTime.Parse(PlayerPrefs.GetString("Multipassunlocktime"));
            Assert.Equal(1.0, runs.TotalDays, 3);

            Put(player, -80f, -30f);
            // Returning with the pass turns the dome on with its stars and hides the first object
            // in toturnoff. Five steps inside change nothing, but leaving and entering again turns
            // it off.
            Assert.True(dome.on && dome.Stars.activeSelf && !dome.toturnoff[0].activeSelf);
            Engine.Step(5);
            Assert.True(dome.on);
            Put(player, -80f, -40f);
            Put(player, -80f, -30f);
            Assert.False(dome.on || dome.Stars.activeSelf);
            NoExceptions();
        }
    }
}
