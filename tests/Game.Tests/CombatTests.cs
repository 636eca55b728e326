/*
 * Runs combat scenarios in a simulated match. Each test calls Fight first, which sets the shared
 * fields ada, bob and stats. Bob's shots and swings are fired by calling the host-side Rpc methods
 * on his object directly, using reflection for the non-public ones. Ada's own actions are driven
 * through Engine buttons and keys. Between an action and its checks, Engine.Step or Engine.Run
 * lets frames pass so rounds can fly and damage can land. The tests then check PlayerStats, Shoot
 * and GameMaster state, and each ends by asserting that no exceptions were logged.
 */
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
        /// <summary>
        /// Fight assigns these, so they stay null in any test that does not call it first.
        /// </summary>
        GameObject ada, bob;
        /// <summary>
        /// Ada's stats, the target in every test where Bob attacks.
        /// </summary>
        PlayerStats stats;

        /// <summary>Ada hosts with the loadout given, Bob joins and registers, a vote ends the result
        /// screen, the host's sync turns the round to mode 1 (where players hurt each other), and
        /// Ada spawns and her spawn protection runs out.</summary>
        void Fight(params string[] loadout)
        {
            ada = Match.Host("Ada");
            stats = ada.GetComponent<PlayerStats>();
            // Loadout entry i goes into the GameControl field named Weapon plus i+1, so ("smg",
            // "smg") sets Weapon1 and Weapon2; any slot not given keeps whatever GameControl
            // already holds.
            for (int i = 0; i < loadout.Length; i++)
                typeof(GameControl).GetField("Weapon" + (i + 1)).SetValue(GameControl.control, loadout[i]);
            // Bob starts at (40, 1.2, 40), away from Ada; tests that need him near her move him
            // later with BobAhead or BobInSight.
            bob = Network.AddPlayer(Host.MainframeScene.Player, false, new Vector3(40f, 1.2f, 40f));
            // Bob is registered only once Ada has an entry in Scores, so later checks such as
            // Scores["Ada"] find both names.
            Assert.True(Engine.RunUntil(() => GameMaster.GM.Scores.ContainsKey("Ada"), 10f));
            bob.GetComponent<PlayerBase>().RpcRegisterPlayer("Bob");
            GameMaster.GM.VoteGameChange(1);
            Assert.True(Engine.RunUntil(() => GameMaster.GM.roundStart, 10f));
            ada.GetComponent<Gamemodes>().Rpcinitialize(3, 1);
            Status status = ada.GetComponent<Status>();
            // Two waits in a row: the first sees protection switched on by the spawn, the second
            // sees it count down to zero, so Ada can take damage when the test body starts.
            Assert.True(Engine.RunUntil(() => status.spawnprotection > 0f, 10f));
            Assert.True(Engine.RunUntil(() => status.spawnprotection <= 0f, 5f));
        }

        /// <summary>Bob stands the distance given ahead of Ada, facing her.</summary>
        void BobAhead(float distance)
        {
            bob.transform.position = ada.transform.position + ada.transform.forward * distance;
            // Looking along minus Ada's forward turns Bob to face back toward her.
            bob.transform.rotation = Quaternion.LookRotation(-ada.transform.forward);
        }

        /// <summary>Bob stands on Ada's line of sight with his body zone on it.</summary>
        void BobInSight(float distance)
        {
            // Viewport point (0.5, 0.5) is the screen centre, so this is the crosshair ray from
            // Ada's main camera.
            Ray ray = ada.GetComponent<Shoot>().mainCam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
            // Only Bob's position is set; his rotation is left as it was.
            bob.transform.position = ray.GetPoint(distance) - new Vector3(0f, 0.1f, 0f);
        }

        /// <summary>
        /// Zones are child transforms found by name; if the name is missing, Find returns null and
        /// reading position throws.
        /// </summary>
        static Vector3 Zone(GameObject player, string zone) => player.transform.Find(zone).position;

        /// <summary>Bob's shot: his client's Cmdgunshoot makes the host run Rpcgunshoot.</summary>
        void BobFires(Vector3 at, bool combo = false, bool survival = false, float charge = 0f)
        {
            Shoot shoot = bob.GetComponent<Shoot>();
            // Reflection is needed because Rpcgunshoot is non-public. The arguments are speed,
            // combo, survival, target point, shooter name and charge, and the shooter name is who
            // gets credit for the kill.
            typeof(Shoot).GetMethod("Rpcgunshoot", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(shoot, new object[] { shoot.speed, combo, survival, at, "Bob", charge });
            // Three frames let the round reach its target before the caller checks damage.
            Engine.Step(3);
        }

        /// <summary>Holds the button for the time given, then lets it go.</summary>
        static void Hold(string button, float seconds)
        {
            Engine.Button(button, true);
            // Run advances game time while the button stays held; the Step after release lets the
            // release register before the caller checks anything.
            Engine.Run(seconds);
            Engine.Button(button, false);
            Engine.Step();
        }

        [Fact]
        public void J9_Guns_BobsRifleHeadshotsTakeAdasShieldThenHerLife()
        {
            Fight();
            // Bob's gun is switched through the same Rpc the host receives from his client.
            bob.GetComponent<Equipment>().Rpcweaponeq(1, 2);
            BobAhead(15f);

            BobFires(Zone(ada, "1"));
            // The 70-point head hit takes the 30 shield down to -40, and health stays at 50, so
            // the overflow is not carried into health on this hit.
            Assert.Equal(30f - 70f, stats.currentShield);
            Assert.Equal(50f, stats.currentHealth);
            Assert.False(stats.dead);

            // A second 70-point head hit finds no shield left and takes away Ada's 50 health.
            BobFires(Zone(ada, "1"));
            Assert.True(stats.dead);
            // Each kill is worth 10 points, credited to the shooter name passed in the Rpc.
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
            // A round through the death camera's copy of the drone is no hit for a Relay.
            Transform copy = GameObject.Find("MaincamDetatch").GetComponentInChildren<Cameradronehitdetect>().transform;
            // A copy of Ada's projectile prefab is spawned right at the camera copy, so it meets
            // that copy's hit detection.
            Object.Instantiate(ada.GetComponent<Shoot>().Projectile, copy.position, Quaternion.identity);
            Engine.Step(2);
            NoExceptions();
            // The score still reads 10, so hitting the copy added nothing.
            Assert.Equal(10, GameMaster.GM.Scores["Bob"]);
            Assert.Contains("Bob  10", GameMaster.GM.scoreboard.text);
            Assert.True(stats.scoreUI.gameObject.activeSelf);

            Assert.True(Engine.RunUntil(() => body.activeSelf, 3f));
            Assert.False(stats.dead);
            // Respawning restores the full 50 health and 30 shield, and the health slider is
            // updated to match.
            Assert.Equal(50f, stats.currentHealth);
            Assert.Equal(30f, stats.currentShield);
            Assert.Equal(50f, stats.HealthSlider.value);
            Assert.True(ada.GetComponent<Status>().spawnprotection > 0f);
            Engine.Run(2f);
            // The score panel hides within 2 s after the respawn.
            Assert.False(stats.scoreUI.gameObject.activeSelf);
            NoExceptions();
        }

        [Fact]
        public void J11_Melee_BobsThreeSlashesKillAdaAndCreditHim()
        {
            Fight();
            BobAhead(1.8f);
            Melee sword = bob.GetComponent<Melee>();

            // The first argument is the slash's place in the combo (1, 2, 3). The first slash
            // takes the shield from 30 to exactly 0 and leaves health untouched.
            sword.RpcATTACK1(1, ada.transform.position);
            Engine.Step(2);
            Assert.Equal(0f, stats.currentShield);
            Assert.Equal(50f, stats.currentHealth);
            Engine.Run(0.6f);
            sword.RpcATTACK1(2, ada.transform.position);
            Engine.Step(2);
            // The second slash takes health from 50 to 20, and the third kills.
            Assert.Equal(20f, stats.currentHealth);
            Engine.Run(0.6f);
            sword.RpcATTACK1(3, ada.transform.position);
            Engine.Step(2);
            Assert.True(stats.dead);
            Assert.Equal(10, GameMaster.GM.Scores["Bob"]);
            // Ada's own score stays 0, because the kill is credited to Bob alone.
            Assert.Equal(0, GameMaster.GM.Scores["Ada"]);
            Assert.True(stats.silencedpistoldeath.GetComponent<ParticleSystem>().isPlaying);
            NoExceptions();
        }

        [Fact]
        public void Shoot_RoundsComeAtTheFireRateWithTheirSpreadUntilTheClipEmptiesAndReloads()
        {
            Fight();
            Shoot shoot = ada.GetComponent<Shoot>();
            // Holding Fire2 with Fire1 fires the first round from a full 15, leaving 14, with a
            // spread of 2 × 3 / 5 = 1.2.
            Engine.Button("Fire2", true);
            Engine.Button("Fire1", true);
            Engine.Step();
            Assert.Equal(14, shoot.bullets);
            Assert.Equal(2f * 3f / 5f, shoot.accuracyvalue, 3);
            Engine.Button("Fire2", false);
            // The next round comes between 0.7 s and 0.8 s later. Once Fire2 is released, the
            // spread is 2 × 8 / 5 = 3.2.
            Engine.Run(0.7f);
            Assert.Equal(14, shoot.bullets);
            Engine.Run(0.1f);
            Assert.Equal(13, shoot.bullets);
            Assert.Equal(2f * 8f / 5f, shoot.accuracyvalue, 3);

            Assert.True(Engine.RunUntil(() => shoot.bullets == 0, 10f));
            Engine.Button("Fire1", false);
            // The empty clip reloads by itself: it is still 0 after 1.9 s and back to 15 within
            // another 0.3 s, so the reload takes about 2 s.
            Engine.Run(1.9f);
            Assert.Equal(0, shoot.bullets);
            Assert.True(Engine.RunUntil(() => shoot.bullets == 15, 0.3f));

            Press("Fire1");
            Assert.Equal(14, shoot.bullets);
            // A manual Reload from 14 takes the same time, between 1.9 s and 2.1 s.
            Press("Reload");
            Engine.Run(1.9f);
            Assert.Equal(14, shoot.bullets);
            Engine.Run(0.2f);
            Assert.Equal(15, shoot.bullets);
            NoExceptions();
        }

        [Fact]
        public void Shoot_AkimboFire2FiresTheRightHandGunAndFire1TheLeft()
        {
            Fight("smg", "smg");
            Shoot shoot = ada.GetComponent<Shoot>();
            Assert.True(ada.GetComponent<Status>().akimbo);
            // Both clips must be full at 16 before any shot is fired.
            Assert.True(Engine.RunUntil(() => shoot.bullets == 16 && shoot.Akimbobullets == 16, 2f));

            // Fire2 takes a round from the right-hand clip (bullets), and its round is not marked
            // Akimbo. Fire1 takes from Akimbobullets and spawns a round that is marked Akimbo.
            Press("Fire2");
            Assert.Equal(15, shoot.bullets);
            Assert.Equal(16, shoot.Akimbobullets);
            Assert.False(Object.FindObjectOfType<BulletName>().Akimbo);
            Engine.Run(0.5f);
            Press("Fire1");
            Assert.Equal(15, shoot.Akimbobullets);
            Assert.Contains(Object.FindObjectsOfType<BulletName>(), b => b.Akimbo);

            // Each gun is ready again once its fire rate has run out.
            Engine.Run(0.5f);
            Press("Fire2");
            Press("Fire1");
            Assert.Equal(14, shoot.bullets);
            Assert.Equal(14, shoot.Akimbobullets);
            NoExceptions();
        }

        [Fact]
        public void Railgun_AChargeOverHalfASecondFiresABeamWhoseDamageGrowsWithTheCharge()
        {
            Fight("railgun");
            Shoot shoot = ada.GetComponent<Shoot>();
            PlayerStats target = bob.GetComponent<PlayerStats>();
            BobInSight(15f);
            // The railgun clip holds 2 rounds.
            Assert.True(Engine.RunUntil(() => shoot.bullets == 2, 6f));

            // A 0.4 s charge is under half a second, so nothing fires and the clip stays at 2.
            Hold("Fire1", 0.4f);
            Assert.Equal(2, shoot.bullets);
            // A 2 s charge fires one beam for 30 × 2 = 60, taking Bob's shield from 30 to -30. The
            // beam records Ada in whohitme and pushes the hitmarker's alpha above 1.
            Hold("Fire1", 2f);
            Engine.Step();
            Assert.Equal(1, shoot.bullets);
            Assert.Equal(30f - 30f * 2f, target.currentShield);
            Assert.Equal("Ada", target.whohitme);
            Assert.True(shoot.Hitmark.color.a > 1f);

            // Carl steps onto the line nearer than Bob: once the 2 s fire rate has run out, the
            // next beam hurts him, the nearest.
            Ray ray = shoot.mainCam.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0f));
            // Carl is placed 10 m along the same crosshair ray, nearer than Bob at 15 m.
            PlayerStats carl = Join("Carl", ray.GetPoint(10f) - new Vector3(0f, 0.1f, 0f)).GetComponent<PlayerStats>();
            Engine.Run(2f);
            Hold("Fire1", 2f);
            Engine.Step();
            Assert.Equal(30f - 30f * 2f, carl.currentShield);
            NoExceptions();
        }

        [Fact]
        public void NeedleBullet_Fire1RecallsTheStuckNeedleWhichReloadsTheNeedlerOnReturn()
        {
            Fight("rifle", "needler");
            Shoot shoot = ada.GetComponent<Shoot>();
            PlayerStats target = bob.GetComponent<PlayerStats>();
            // Key 2 draws the second slot's needler; Reload then fills it to its one round.
            Engine.Key("2", true);
            Engine.Step();
            Engine.Key("2", false);
            Press("Reload");
            Assert.True(Engine.RunUntil(() => shoot.bullets == 1, 6f));
            BobInSight(25f);
            // BobInSight left Bob's body zone on the ray. Shifting him by zone 1 minus zone 2
            // moves zone 1 to where zone 2 was, so the needle meets zone 1.
            bob.transform.position -= Zone(bob, "1") - Zone(bob, "2");

            // A head hit doubles the needle's 35 for Bob.
            Press("Fire1");
            Engine.Step(2);
            Assert.Equal(0, shoot.bullets);
            Assert.Equal(30f - 70f, target.currentShield);
            // The stuck needle is parented under Bob, so its root is his transform, and needle2
            // stays null with one needle out.
            Assert.Equal(bob.transform, shoot.needle1.root);
            Assert.Null(shoot.needle2);

            // Carl, in the way of the recalled needle, takes its own 35.
            Vector3 back = Vector3.MoveTowards(shoot.needle1.position, shoot.bulletspawn.position, 10f);
            PlayerStats carl = Join("Carl", back - new Vector3(0f, 0.1f, 0f)).GetComponent<PlayerStats>();
            Press("Fire1");
            Engine.Step(2);
            Assert.Equal(30f - 35f, carl.currentShield);
            // The recalled needle is cleared within 0.5 s, and one step later the needler holds
            // its round again.
            Assert.True(Engine.RunUntil(() => shoot.needle1 == null, 0.5f));
            Engine.Step();
            Assert.Equal(1, shoot.bullets);
            NoExceptions();
        }

        [Fact]
        public void Shoot_SidearmShotsOnTheMoveKeepItsSpeed_AndAnAkimboShotBeforeItsRoundIsSkipped()
        {
            Fight();
            Shoot shoot = ada.GetComponent<Shoot>();
            // Key 2 draws the sidearm; the 1 s wait lets it settle before its speed is recorded.
            Engine.Key("2", true);
            Engine.Step();
            Engine.Key("2", false);
            Engine.Run(1f);
            float speed = shoot.speed;
            // Ada moves on both axes while firing twice, and shoot.speed must come out unchanged.
            Engine.Axis("Vertical", 1f);
            Engine.Axis("Horizontal", 1f);
            Engine.Run(0.5f);
            Press("Fire1");
            Engine.Run(0.5f);
            Press("Fire1");
            Engine.Axis("Vertical", 0f);
            Engine.Axis("Horizontal", 0f);
            Assert.Equal(speed, shoot.speed);

            // Bob's client fires his left gun before his copy here has its round.
            Shoot his = bob.GetComponent<Shoot>();
            // With AkimboProjectile null, RpcAkimbogunshoot must still run without logging an
            // exception.
            his.AkimboProjectile = null;
            typeof(Shoot).GetMethod("RpcAkimbogunshoot", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(his, new object[] { his.speed, false, false, Zone(ada, "2"), "Bob", 0f });
            NoExceptions();
        }

        [Fact]
        public void PlayerStats_TheShieldTakesHitsFirstAndRechargesFourSecondsAfterTheLast()
        {
            Fight();
            bob.GetComponent<Equipment>().Rpcweaponeq(1, 2);
            BobAhead(15f);

            // A zone 3 hit costs 23, leaving 7. The shield is still 7 after 3.9 s, then refills to
            // 30 within the next 6.5 s.
            BobFires(Zone(ada, "3"));
            Assert.Equal(30f - 23f, stats.currentShield);
            Engine.Run(3.9f);
            Assert.Equal(7f, stats.currentShield);
            Assert.True(Engine.RunUntil(() => stats.currentShield == 30f, 6.5f));
            Assert.Equal(30f, stats.ShieldSlider.value);

            BobFires(Zone(ada, "2"));
            // A zone 2 hit costs 35 and takes the shield to -5 with health untouched. The next 35
            // comes off health in full: 50 - 35 = 15.
            Assert.Equal(30f - 35f, stats.currentShield);
            Assert.Equal(50f, stats.currentHealth);
            BobFires(Zone(ada, "2"));
            Assert.Equal(50f - 35f, stats.currentHealth);
            Assert.Equal(15f, stats.HealthSlider.value);
            NoExceptions();
        }

        [Fact]
        public void Weapon1Bullet_AGlancingMapHitRicochetsAndAKillByItPaysTheBonuses()
        {
            Fight();
            bob.GetComponent<Equipment>().Rpcweaponeq(1, 2);
            // Ada stands at x = -45, 4.5 m from the wall face, with Bob 30 m behind her along z,
            // facing +z.
            Vector3 by = new Vector3(-45f, ada.transform.position.y, 10f);
            ada.transform.position = by;
            bob.transform.position = by + new Vector3(0f, 0f, -30f);
            bob.transform.rotation = Quaternion.identity;
            Engine.Step();

            // Straight at the wall (its face at x = -49.5): no ricochet, the round dies there.
            BobFires(bob.transform.position + new Vector3(-5f, 1f, 0f));
            Engine.Run(0.3f);
            Assert.Null(Object.FindObjectOfType<Weapon1Bullet>());
            Assert.Equal(30f, stats.currentShield);

            // At the mirror image of Ada's head: the round glances off the wall into her head, and
            // knocks her on along its way.
            System.Func<Vector3> mirror = () => Vector3.Scale(Zone(ada, "1"), new Vector3(-1f, 1f, 1f)) - new Vector3(99f, 0f, 0f);
            BobFires(mirror());
            Assert.Equal(30f - 70f, stats.currentShield);
            Assert.True(stats.ricochet);
            Engine.Run(1f);
            // The knock carries Ada more than 2 m on along +z, the round's direction of travel.
            Assert.True(ada.transform.position.z > by.z + 2f);
            ada.transform.position = by;
            Engine.Step();
            // With combo and survival set, the kill pays 10 × (1 + 3 + 2 + 5) = 110. The "+110"
            // text shows only after one more step.
            BobFires(mirror(), combo: true, survival: true);
            Assert.True(stats.dead);
            Assert.Equal(10 * (1 + 3 + 2 + 5), GameMaster.GM.Scores["Bob"]);
            Engine.Step();
            Assert.Equal("+110", stats.scorescript.points.text);
            NoExceptions();
        }

        [Fact]
        public void Ninjato_AGuardBlocksTheMatchingStrikeAndASlashDestroysATurret()
        {
            Fight("ninjato");
            PlayerStats target = bob.GetComponent<PlayerStats>();
            Melee guard = bob.GetComponent<Melee>();
            BobAhead(1.8f);

            // Under Bob's high guard, Ada's Fire1 strike leaves his shield at 30. After he
            // switches to the low guard, the same strike takes it to 0, so her Fire1 strike is the
            // one the high guard matches.
            guard.RpcGuardH();
            Press("Fire1");
            Engine.Step(2);
            Assert.Equal(30f, target.currentShield);
            guard.RpcGuardL();
            Engine.Run(0.6f);
            Press("Fire1");
            Engine.Step(2);
            Assert.Equal(0f, target.currentShield);

            // The map's turtle turret: Ada stands beside its path, inside the trigger of its sight,
            // which the sword's two colliders both meet: 150 each, and its 300 are gone.
            GameObject turret = GameObject.Find("Turret_Turtle(Clone)");
            ParticleSystem blast = turret.GetComponent<Turret_Core>().Explosion;
            Engine.Run(1.1f);
            ada.transform.position = turret.transform.position + turret.transform.right * 6f;
            Engine.Step();
            Press("Fire1");
            Engine.Step(2);
            // Unity's overloaded == treats a destroyed object as null, so this passes once the
            // turret is destroyed.
            Assert.True(turret == null);
            Assert.True(blast.gameObject.activeSelf);
            // Destroying the turret adds nothing to Ada's score.
            Assert.Equal(0, GameMaster.GM.Scores["Ada"]);
            NoExceptions();
        }

        [Fact]
        public void Melee_AdasLowGuardBlocksBobsLowStrikeMidSlash_AndDropsWhenLetGoWithTheSwordPutAway()
        {
            Fight("ninjato");
            Melee melee = ada.GetComponent<Melee>();
            Ninjato sword = ada.GetComponentInChildren<Ninjato>();

            // Her wrist-blade slash crouches her and lunges her on; she guards before it is over,
            // and Bob's wrist blade from behind meets the guard.
            Press("Fire2");
            Engine.Button("Guard", true);
            Engine.Step();
            // Bob stands 1.6 m behind Ada, facing the same way she does, so he faces her back.
            bob.transform.position = ada.transform.position - ada.transform.forward * 1.6f;
            bob.transform.rotation = Quaternion.LookRotation(ada.transform.forward);
            bob.GetComponent<Melee>().RpcATTACK2(1);
            Engine.Step(2);
            Assert.Equal(30f, stats.currentShield);
            Engine.Button("Guard", false);
            Engine.Run(1f);
            // After Guard is let go and 1 s passes, the slash is over: the hit trigger, the
            // animation flag and changecc are all off.
            Assert.Equal((false, false, false), (sword.hittrigger.enabled, sword.animate, ada.GetComponent<Player_Controller>().changecc));

            Engine.Button("Guard", true);
            Engine.Step();
            // Putting the sword away mid-guard, then letting Guard go, must leave both blockstance
            // and Status.guard false.
            Press("Unequip");
            Engine.Button("Guard", false);
            Engine.Step();
            Assert.Equal((false, false), (melee.blockstance, ada.GetComponent<Status>().guard));
            NoExceptions();
        }

        [Fact]
        public void Shotgun_TheShellAndEachPelletHitOnceAndPelletsHighOnTheBodyDouble()
        {
            Fight("shotgun");
            Shoot shoot = ada.GetComponent<Shoot>();
            PlayerStats target = bob.GetComponent<PlayerStats>();
            BobInSight(10f);
            Assert.True(Engine.RunUntil(() => shoot.bullets > 0, 6f));

            Press("Fire1");
            // The shot is complete once no BulletName object remains, within 0.5 s.
            Assert.True(Engine.RunUntil(() => Object.FindObjectOfType<BulletName>() == null, 0.5f));
            // The shell's slug 10, the two low pellets 25 each, the two high ones 2 x 25.
            Assert.Equal(30f - (10f + 2 * 25f + 2 * 50f), target.currentShield);
            NoExceptions();
        }
    }
}
