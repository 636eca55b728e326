/*
 * Drives a hosted match through Engine input and time steps: grenades, slot-3 gadgets and movement
 * gadgets are thrown, then the objects they create are checked until they are destroyed, along
 * with damage, status flags and sounds. Each test calls Play first, which fills the fields ada and
 * bob, and then places Bob with Ahead before Fire or Press. The thrown object is found by its
 * component type with Single, so each test expects exactly one of it to exist. Shield values start
 * from 30, and the expected blast damage is subtracted from that.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>J12: grenades thrown through the Gadget, the blasts and clouds they set off, and the
    /// slot-3 and movement gadgets, with Ada (the local player) and Bob (another player) in a
    /// hosted match in mode 3, where damage from players counts.</summary>
    public class GadgetTests : GameTest
    {
        /// <summary>
        /// Play assigns both fields, so every test must call Play before it reads them.
        /// </summary>
        GameObject ada, bob;

        /// <summary>Hosts a match after putting items in the title screen's loadout slots (item,
        /// slot button pairs); Ada has spawned, landed and lost her spawn protection.</summary>
        void Play(params string[] loadout)
        {
            // The callback runs on the title screen and reads loadout in pairs. For example,
            // Play("smokenade", "Weapon4") clicks "Item_smokenade" and then "Weapon4". An odd
            // number of arguments would index past the end at i + 1.
            ada = Match.Host("Ada", () =>
            {
                for (int i = 0; i < loadout.Length; i += 2)
                {
                    Click("Item_" + loadout[i]);
                    Click(loadout[i + 1]);
                }
            });
            // Bob starts 60 units along z, away from Ada; the tests move him into the throw's path
            // when they need him there.
            bob = Join("Bob", new Vector3(0f, 1.2f, 60f));
            Spawned(ada);
            // The summary above says Ada has landed and lost her spawn protection by this point;
            // these 4 s after her spawn are what the tests allow for that.
            Engine.Run(4f);
            // Mode is set on the live GameMaster after the spawn. The class summary gives mode 3
            // as the one where damage from players counts.
            GameMaster.GM.mode = 3;
        }

        /// <summary>
        /// Ahead is computed from Ada's current transform, so it must be called after any move or
        /// turn that should count.
        /// </summary>
        Vector3 Ahead(float distance) => ada.transform.position + ada.transform.forward * distance;

        /// <summary>Equips a slot by its key, then holds Fire1 for a few frames and lets go.</summary>
        void Fire(string key)
        {
            // One frame of the key selects the slot, and 0.6 s lets the equip finish. Fire1 is
            // then held for 3 steps, and the final step runs the frame in which the button is
            // released.
            Engine.Key(key, true);
            Engine.Step();
            Engine.Key(key, false);
            Engine.Run(0.6f);
            Engine.Button("Fire1", true);
            Engine.Step(3);
            Engine.Button("Fire1", false);
            Engine.Step();
        }

        [Fact]
        public void J12_ThrownGrenade_BlastsThePlayersAndTurretsAroundIt_CreditedToTheThrower()
        {
            Play();
            bob.transform.position = Ahead(24f);
            Fire("5");
            // Single fails if no grenade exists or if more than one does, so this also checks that
            // one press throws exactly one grenade.
            BulletName nade = Object.FindObjectsOfType<Grenade_Bullet>().Single().GetComponent<BulletName>();
            // Instantiate names the object "Grenade(Clone)", while BulletName.Name records the
            // thrower.
            Assert.Equal(("Grenade(Clone)", "Ada"), (nade.name, nade.Name));

            PlayerStats hurt = bob.GetComponent<PlayerStats>();
            // At 3.2 s the grenade has not yet gone off, since Bob still has his full 30. The
            // blast must therefore land between 3.2 s and 3.6 s, after the turret has been moved
            // to 8 units from the grenade.
            Engine.Run(3.2f);
            Assert.Equal(30f, hurt.currentShield);
            Vector3 blast = nade.transform.position;
            GameObject turret = GameObject.Find("Turret_Turtle(Clone)");
            turret.transform.position = blast + Vector3.right * 8f;
            Engine.Run(0.4f);
            // Unity's overloaded == reports a destroyed object as null; the same check is used for
            // the turret below.
            Assert.True(nade == null);
            // 30 - 100 - 80 = -150: two hits of 100 and 80 land on Bob, and the shield is expected
            // to go below zero rather than stop there.
            Assert.Equal(30f - 100f - 80f, hurt.currentShield);
            Assert.Equal("Ada", hurt.whohitme);
            // A positive dot product means the knockback points away from the blast point.
            Assert.True(Vector3.Dot(hurt.impact, bob.transform.position - blast) > 0f);
            Assert.True(turret == null);
            Assert.True(GameObject.Find("GameManager/NadeExplode").GetComponent<AudioSource>().isPlaying);
            NoExceptions();
        }

        [Fact]
        public void Gadget_ThrowsTheGrenadeInHandFromItsSlot_AndTheTelenadeTeleportsItsThrowerIntoABlastWhereItLands()
        {
            Play();
            Gadget gadget = ada.GetComponent<Gadget>();
            Vector3 from = ada.transform.position;
            bob.transform.position = Ahead(26f);
            // With the default loadout, key 4 throws the telenade, and slot2bullets drops to 1
            // after this throw.
            Fire("4");
            Jump_Nade_Bullet tele = Object.FindObjectsOfType<Jump_Nade_Bullet>().Single();
            Assert.Equal(("Telenade(Clone)", "Ada", 1), (tele.name, tele.GetComponent<BulletName>().Name, ada.GetComponentInChildren<Jump_Nade>().slot2bullets));
            // A second Fire1 press while the telenade is in flight must not add another one.
            Press("Fire1");
            Engine.Step();
            Assert.Single(Object.FindObjectsOfType<Jump_Nade_Bullet>());
            // Ada walks up beside Bob before it goes off: the blast spares its thrower.
            Engine.Run(1.2f);
            ada.transform.position = bob.transform.position + Vector3.right * 2f;

            Vector3 landed = tele.transform.position;
            // Once tele compares equal to null it is gone, so landed holds its position from the
            // last frame it existed.
            while (tele != null)
            {
                landed = tele.transform.position;
                Engine.Step();
            }
            // The two distances show both that it flew more than 10 units from the start and that
            // Ada now stands within 0.5 of where it went off.
            Assert.True(Vector3.Distance(landed, from) > 10f);
            Assert.True(Vector3.Distance(landed, ada.transform.position) < 0.5f);
            Assert.True(ada.GetComponent<Status>().teleport);
            PlayerStats hurt = bob.GetComponent<PlayerStats>();
            // whohitme credits Ada; the three flags are read from Bob's stats together as a tuple.
            Assert.Equal(("Ada", true, true, true), (hurt.whohitme, hurt.ricochet, hurt.combo, hurt.survival));
            Assert.Equal(30f - 100f, hurt.currentShield);
            // Ada stood 2 units from Bob but keeps her 30, because the thrower is spared.
            Assert.Equal(30f, ada.GetComponent<PlayerStats>().currentShield);
            Assert.True(GameObject.Find("GameManager/TeleNadeTeleport").GetComponent<AudioSource>().isPlaying);

            // Switching to slot 5 shows the grenade slot still holds 2 and is still named Grenade:
            // the telenade throw did not draw from it.
            Engine.Key("5", true);
            Engine.Step();
            Assert.Equal(("Grenade", 2), (gadget.Projectile.name, gadget.bullets));
            NoExceptions();
        }

        [Fact]
        public void SmokeNade_GlitchesTheLocalPlayerInsideItsCloud_AndStopsWhenSheLeaves()
        {
            // Putting smokenade in the Weapon4 slot makes key 4 throw it.
            Play("smokenade", "Weapon4");
            Fire("4");
            Transform smoke = Object.FindObjectsOfType<SmokeNade>().Single().transform;
            // 1.5 s gives the grenade time to land and spread its cloud before Ada is moved.
            Engine.Run(1.5f);
            GlitchEffect glitch = ada.GetComponent<PlayerStats>().damageGlitch;
            // 1.2 up and 3 to the side of the cloud's centre puts her inside it. Two steps let the
            // overlap register.
            ada.transform.position = smoke.position + Vector3.up * 1.2f + ada.transform.right * 3f;
            Engine.Step(2);
            Assert.True(glitch.enabled);
            // 15 units forward takes her out of the cloud, and the glitch must switch off within
            // two steps.
            ada.transform.position += ada.transform.forward * 15f;
            Engine.Step(2);
            Assert.False(glitch.enabled);
            // Under the cloud with only her head in it, then out from under it.
            ada.transform.position = smoke.position - Vector3.up * 7.6f;
            Engine.Step(2);
            Assert.True(glitch.enabled);
            ada.transform.position += ada.transform.forward * 15f;
            Engine.Step(2);
            Assert.False(glitch.enabled);
            NoExceptions();
        }

        [Fact]
        public void Pushnade_PushesThePlayersInItsZoneAwayFromIt()
        {
            Play("pushnade", "Weapon4");
            bob.transform.position = Ahead(23f);
            Fire("4");
            Pushnade nade = Object.FindObjectsOfType<Pushnade>().Single();
            PlayerStats pushed = bob.GetComponent<PlayerStats>();
            // RunUntil returns false if 4 s pass without a push, so the assert fails instead of
            // hanging.
            Assert.True(Engine.RunUntil(() => pushed.impact != Vector3.zero, 4f));
            Vector3 away = (bob.transform.position - nade.transform.position).normalized;
            // The push has a fixed size of 150 along the unit vector from the grenade to Bob. The
            // 0.01 tolerance allows for float error.
            Assert.True(Vector3.Distance(away * 150f, pushed.impact) < 0.01f);
            Assert.True(nade.effect.gameObject.activeSelf);
            // After another 0.6 s the pushnade must have destroyed itself.
            Engine.Run(0.6f);
            Assert.True(nade == null);
            NoExceptions();
        }

        [Fact]
        public void GravityMulti_SlamsThePlayersAroundItsThrowerDown_AndStunsTheOthers()
        {
            // The Weapon6 slot is equipped with key 3 in Fire.
            Play("gravmulti", "Weapon6");
            bob.transform.position = Ahead(10f);
            Fire("3");
            GravityMulti_Bullet slam = Object.FindObjectsOfType<GravityMulti_Bullet>().Single();
            Player_Controller them = bob.GetComponent<Player_Controller>(), her = ada.GetComponent<Player_Controller>();
            // These values are checked straight after Fire, with no extra frames. Bob's fall speed
            // is set to -500, and his stun time is fallheight / 100: a fallheight of 250 would
            // give 2.5.
            Assert.Equal((-500f, true), (them.gravityvel, them.gravmulti));
            Assert.Equal((slam.fallheight / 100f, true), (them.stunduration, them.stunned));
            // The thrower gets the gravmulti flag too, but she is not stunned.
            Assert.Equal((true, false), (her.gravmulti, her.stunned));
            Engine.Run(5f);
            Assert.True(slam == null);
            NoExceptions();
        }

        [Fact]
        public void PulseClear_FollowsItsThrower_DestroysBulletsThatTouchIt_AndEndsAfterThreePulses()
        {
            Play("pulseclear", "Weapon6");
            Fire("3");
            PulseSize pulse = Object.FindObjectsOfType<PulseSize>().Single();
            Engine.Step();
            // After one frame the pulse sits on Ada and has already grown past scale 1.
            Assert.Equal(ada.transform.position, pulse.transform.position);
            Assert.True(pulse.transform.localScale.x > 1f);
            // The object built here is a bare bullet: it has the "Bullet" tag, a collider, and a
            // rigidbody that heads back toward Ada at 50. From 8 units away it reaches the pulse
            // in about 0.16 s, well within 0.3 s.
            GameObject shot = new GameObject("Bullet") { tag = "Bullet" };
            shot.transform.position = Ahead(8f);
            shot.AddComponent<SphereCollider>();
            shot.AddComponent<Rigidbody>().velocity = -ada.transform.forward * 50f;
            Engine.Run(0.3f);
            Assert.True(shot == null);

            AudioSource sound = GameObject.Find("GameManager/PulseClear").GetComponent<AudioSource>();
            Assert.True(Engine.RunUntil(() => pulse == null, 4f));
            // A destroyed component's fields can still be read, so the counter shows it ended
            // after its third pulse, with the sound stopped.
            Assert.Equal((3, false), (pulse.pulse, sound.isPlaying));
            // played lists each play of the sound: one per pulse.
            Assert.Equal(3, sound.played.Count);
            NoExceptions();
        }

        [Fact]
        public void RotatingShield_FollowsItsThrower_HoldsHerFire_AndEndsWhenSheDies()
        {
            Play("rotateshield", "Weapon6");
            Fire("3");
            Rotatingshiels_Bullet shield = Object.FindObjectsOfType<Rotatingshiels_Bullet>().Single();
            ada.transform.position += Vector3.right * 3f;
            // One step after Ada moves 3 units to the right, the shield must already be at her new
            // position.
            Engine.Step();
            Assert.Equal(ada.transform.position, shield.transform.position);
            Shoot shoot = ada.GetComponent<Shoot>();
            // Canfire stays false for as long as the shield is up.
            Assert.False(shoot.Canfire);

            // Her health as the server syncs it when she dies.
            ada.GetComponent<PlayerStats>().currentHealth = 0f;
            // A single frame after her health reaches zero, the shield is gone and firing is
            // allowed again.
            Engine.Step();
            Assert.True(shield == null);
            Assert.True(shoot.Canfire);
            NoExceptions();
        }

        [Fact]
        public void Grapple_LatchesOnWhereTheCrosshairPoints_AndPullsItsOwnerThere()
        {
            Play();
            // One frame of Mouse Y changes the aim before the hook is fired, so that it latches
            // more than 8 units away.
            Engine.Axis("Mouse Y", -2f);
            Engine.Step();
            Engine.Axis("Mouse Y", 0f);
            Press("MovementGadget");
            Weapon3Bullet hook = Object.FindObjectsOfType<Weapon3Bullet>().Single();
            Assert.True(Engine.RunUntil(() => hook.hooked, 0.2f));
            Vector3 point = hook.transform.position, start = ada.transform.position;
            Assert.True(Vector3.Distance(start, point) > 8f);
            // Gravity is off while the hook reels her in, and it is back on once the hook is
            // destroyed.
            Assert.False(ada.GetComponent<Player_Controller>().gravity);
            Assert.True(Engine.RunUntil(() => hook == null, 3f));
            Assert.True(Vector3.Distance(ada.transform.position, point) < 2.5f);
            Assert.True(ada.GetComponent<Player_Controller>().gravity);

            // A hook farther along the floor reels her over the ground all the way to it (from
            // between the hill's spawns, so that the hill is not in the way).
            Engine.Run(6f);
            ada.transform.position = new Vector3(15f, 1.5f, 0f);
            Engine.Axis("Mouse Y", 1f);
            Engine.Step();
            Engine.Axis("Mouse Y", 0f);
            Press("MovementGadget");
            hook = Object.FindObjectsOfType<Weapon3Bullet>().Single();
            Assert.True(Engine.RunUntil(() => hook.hooked, 0.2f));
            point = hook.transform.position;
            // This hook lands more than 20 away, yet she must still end within 2.5 of it inside 3
            // s.
            Assert.True(Vector3.Distance(ada.transform.position, point) > 20f);
            Assert.True(Engine.RunUntil(() => hook == null, 3f));
            Assert.True(Vector3.Distance(ada.transform.position, point) < 2.5f);
            NoExceptions();
        }

        [Fact]
        public void Boostpad_ThrowsItsPadAhead_WhichComesToRestOnTheFloor()
        {
            Play("boostpad", "Weapon3");
            Press("MovementGadget");
            BulletName pad = GameObject.Find("Boostpad(Clone)").GetComponent<BulletName>();
            // The pad records both the thrower's name and her player object.
            Assert.Equal(("Ada", ada), (pad.Name, pad.playerobject));
            Engine.Run(3f);
            // After 3 s the pad rests at a height of 0.1, compared to two decimal places.
            Assert.Equal(0.1f, pad.transform.position.y, 2);
            // Measured along Ada's facing, the pad lies more than 5 units ahead of her.
            Assert.True(Vector3.Dot(pad.transform.position - ada.transform.position, ada.transform.forward) > 5f);
            NoExceptions();
        }

        [Fact]
        public void Booster_FiresABeamThatTowsItsOwnerUntilSheFallsBehind()
        {
            Play("booster", "Weapon3");
            Vector3 start = ada.transform.position;
            Press("MovementGadget");
            MovementGadget gadget = ada.GetComponent<MovementGadget>();
            // The flare object is shown on the same frame as the press.
            Assert.True(gadget.Boostflare.activeSelf);
            TractorBeam beam = Object.FindObjectsOfType<TractorBeam>().Single();
            // Two frames are enough for the beam to hook. While it tows her, Ada is slowed and has
            // gravity off.
            Engine.Step(2);
            Status stat = ada.GetComponent<Status>();
            Assert.Equal((true, true, false), (beam.hooked, stat.slowed, ada.GetComponent<Player_Controller>().gravity));
            // The beam must switch itself off within 1 s. By then Ada has moved more than 5 units
            // forward, and both flags are back to normal.
            Assert.True(Engine.RunUntil(() => !beam.on, 1f));
            Assert.True(Vector3.Dot(ada.transform.position - start, ada.transform.forward) > 5f);
            Assert.Equal((false, true), (stat.slowed, ada.GetComponent<Player_Controller>().gravity));
            NoExceptions();
        }
    }
}
