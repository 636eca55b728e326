/*
 * Checks loadout choice and weapon switching for one landed player. The loadout is picked on the
 * title screen by Equip clicks inside the callback passed to Landed, which comes from
 * MovementTests through the static import. Input then goes through Engine keys, axes and buttons,
 * and the tests check Equipment, Shoot, Gadget and animator state. Key and Scroll each hold their
 * input for exactly one frame, so each press is seen once.
 */
using StandIn;
using UnityEngine;
using Xunit;
using static Game.Tests.MovementTests;

namespace Game.Tests
{
    public class EquipmentTests : GameTest
    {
        /// <summary>On the title: an item's button, then the slot button that takes it (slot 3 is the
        /// sixth button, the gadget the third).</summary>
        static void Equip(string item, int button)
        {
            // The item is clicked first and the slot button second, so the slot takes the item
            // just selected.
            Click("Item_" + item);
            Click("Weapon" + button);
        }

        static void Key(string key)
        {
            // Down for one frame and up for one frame, so the key counts as a single press.
            Engine.Key(key, true);
            Engine.Step();
            Engine.Key(key, false);
            Engine.Step();
        }

        static void Scroll(float by)
        {
            // The axis is reset after one frame, so each call moves the wheel exactly one slot.
            Engine.Axis("Mouse ScrollWheel", by);
            Engine.Step();
            Engine.Axis("Mouse ScrollWheel", 0f);
        }

        [Fact]
        public void J8_Equipment_TheTitlesLoadout_KeysSwitchGuns_ShootFiresTheOneInHand()
        {
            GameObject player = Landed(() =>
            {
                Equip("shotgun", 1);
                Equip("silencedpistol", 2);
                // Button 6 puts gravmulti in slot 3, and button 3 takes the booster gadget, which
                // gives the weaponlist order checked below.
                Equip("gravmulti", 6);
                Equip("smokenade", 4);
                Equip("pushnade", 5);
                Equip("booster", 3);
            });
            Equipment eq = player.GetComponent<Equipment>();
            Shoot shoot = player.GetComponent<Shoot>();
            Assert.Equal(new[] { "shotgun", "silencedpistol", "gravmulti", "smokenade", "pushnade" }, eq.weaponlist);
            Assert.Equal("booster", player.GetComponent<MovementGadget>().Gadget);

            // The shotgun is in hand: its rounds, magazine and rate are on Shoot.
            Shotgun shotgun = eq.Guns.GetComponentInChildren<Shotgun>();
            // The shotgun is the gun in hand on landing, so Shoot carries its round, full clip and
            // fire rate.
            Assert.Same(shotgun.Bullet, shoot.Projectile);
            Assert.Equal(shotgun.clipcap, shoot.bullets);
            Assert.Equal(shotgun.fireRate, shoot.equipfirerate);

            // Key 2 draws the pistol, and Fire1 fires its round at its speed.
            Key("2");
            Enforcer pistol = eq.Guns.GetComponentInChildren<Enforcer>();
            Assert.Same(pistol.Bullet, shoot.Projectile);
            Press("Fire1");
            Rigidbody round = GameObject.Find("EnforcerBullet(Clone)").GetComponent<Rigidbody>();
            Assert.Equal(pistol.speed, round.velocity.magnitude, 0);
            Assert.Equal(pistol.clipcap - 1, shoot.bullets);
            // Its recoil kicks the camera up; the part that comes back leaves it 1.8 degrees up.
            Engine.Run(0.5f);
            // The pitch wraps, so 1.8 degrees up reads as 360 - 1.8 = 358.2 in localEulerAngles.
            Assert.Equal(358.2f, player.transform.Find("Player/MainCam").localEulerAngles.x, 1);

            // Key 4 hands the smoke grenade to the gadget thrower and puts the gun away.
            Key("4");
            Gadget thrower = player.GetComponent<Gadget>();
            Assert.Same(eq.Guns.GetComponentInChildren<Smoke_Nade>().Bullet, thrower.Projectile);
            Assert.True(thrower.equipped);
            Assert.False(shoot.equipped);
            NoExceptions();
        }

        [Theory]
        [InlineData("nade 6 smokenade 4 pushnade 5", "3 Grenade 4 Smoke_Nade 5 Push_Nade")]
        [InlineData("", "4 Jump_Nade")]
        public void Grenades_ThrowingTheLastOfASlotThenDrawingTheGun_PutsTheThrowAway(string loadout, string throws)
        {
            // Each loadout pair is an item and its button. Each throws pair is a key and the
            // gear's child name under Guns. An empty loadout leaves the default, whose key-4 gear
            // is Jump_Nade.
            string[] items = loadout.Split(' ', System.StringSplitOptions.RemoveEmptyEntries), slots = throws.Split(' ');
            GameObject player = Landed(() =>
            {
                for (int i = 0; i < items.Length; i += 2)
                    Equip(items[i], int.Parse(items[i + 1]));
            });
            Transform guns = player.GetComponent<Equipment>().Guns.transform;
            for (int i = 0; i < slots.Length; i += 2)
            {
                string nade = slots[i + 1];
                Key(slots[i]);
                // Two throws 0.6 s apart use up the slot, and key 1 then draws the gun.
                Press("Fire1");
                Engine.Run(0.6f);
                Press("Fire1");
                Engine.Step();
                Key("1");
                Transform gear = guns.Find(nade);
                // The gear name sits in both tuples, so a failure shows which slot went wrong.
                Assert.Equal((nade, false, false, true), (nade, player.GetComponent<Soldier_Animator>().nadeequipped,
                    gear.Find("nadepath").gameObject.activeSelf, gear.Find("crosshairs").gameObject.activeSelf));
            }
            NoExceptions();
        }

        [Fact]
        public void ScrollWheel_StepsThroughTheFiveSlots_WrappingAtBothEnds()
        {
            GameObject player = Landed();
            Equipment eq = player.GetComponent<Equipment>();
            string seen = "";
            // Starting on the rifle, five steps down go through the other four slots and wrap back
            // to the rifle.
            for (int i = 0; i < 5; i++)
            {
                Scroll(-1f);
                seen += eq.equippedweapon + " ";
            }
            Assert.Equal("smg shield telenade nade rifle ", seen);
            // One step up from the rifle wraps to slot 5, the grenade, whose round becomes the
            // Gadget projectile.
            Scroll(1f);
            Assert.Equal(5, eq.WeaponNumber);
            Assert.Same(eq.Guns.GetComponentInChildren<Grenade>().Bullet, player.GetComponent<Gadget>().Projectile);
            NoExceptions();
        }

        [Fact]
        public void Sprinting_HolstersTheGun_StoppingDrawsItAgain()
        {
            GameObject player = Landed();
            Shoot shoot = player.GetComponent<Shoot>();
            Rifle rifle = player.GetComponent<Equipment>().Guns.GetComponentInChildren<Rifle>();
            // After 0.2 s of sprinting, the gun is holstered: the held model is hidden and the
            // display model is shown. Two steps after stopping, it is drawn again.
            Stick("Vertical", 1f);
            Engine.Button("Run", true);
            Engine.Run(0.2f);
            Assert.True(player.GetComponent<Status>().unarmed);
            Assert.False(shoot.equipped);
            Assert.False(rifle.Gun.gameObject.activeSelf);
            Assert.True(rifle.Displayweapon.gameObject.activeSelf);
            Engine.Button("Run", false);
            Stick("Vertical", 0f);
            Engine.Step(2);
            Assert.True(shoot.equipped);
            Assert.True(rifle.Gun.gameObject.activeSelf);
            NoExceptions();
        }

        [Fact]
        public void TwoSidearms_GoAkimbo_OneInEachHand_KeyFiveHasNoSlot()
        {
            GameObject player = Landed(() =>
            {
                Equip("smg", 1);
                Equip("silencedpistol", 2);
            });
            Equipment eq = player.GetComponent<Equipment>();
            Shoot shoot = player.GetComponent<Shoot>();
            Assert.True(player.GetComponent<Status>().akimbo);
            // The two sidearms share the first slot as "Akimbo", leaving four entries, so key 5
            // finds no slot and WeaponNumber stays 1.
            Assert.Equal(new[] { "Akimbo", "shield", "telenade", "nade" }, eq.weaponlist);
            Key("1");
            // The Enforcer's round is on Shoot.Projectile, while the Smg under Akimbo supplies
            // AkimboProjectile.
            Assert.Same(eq.Guns.GetComponentInChildren<Enforcer>().Bullet, shoot.Projectile);
            Assert.Same(eq.Akimbo.GetComponentInChildren<Smg>().Bullet, shoot.AkimboProjectile);
            Key("5");
            Assert.Equal(1, eq.WeaponNumber);
            NoExceptions();
        }

        [Fact]
        public void Unequip_PutsEverythingAway_PressedAgainDrawsTheLastGun()
        {
            GameObject player = Landed();
            Shoot shoot = player.GetComponent<Shoot>();
            Rifle rifle = player.GetComponent<Equipment>().Guns.GetComponentInChildren<Rifle>();
            Press("Unequip");
            Assert.False(shoot.equipped);
            Assert.False(rifle.Gun.gameObject.activeSelf);
            Assert.True(player.GetComponent<Soldier_Animator>().unequipped);
            // The step between the two presses keeps them from counting as one.
            Engine.Step();
            Press("Unequip");
            Assert.True(shoot.equipped);
            Assert.True(rifle.Gun.gameObject.activeSelf);
            NoExceptions();
        }

        [Fact]
        public void Pickup_WithoutTheClearanceItNames_GivesNothing_AFreeOneSwapsThePrimary()
        {
            GameObject player = Landed();
            Equipment eq = player.GetComponent<Equipment>();
            Shoot shoot = player.GetComponent<Shoot>();
            Transform t = player.transform;

            // The railgun asks for "r1", which this player has not got.
            t.position = new Vector3(-57f, t.position.y, 10f);
            Stick("Horizontal", -1f);
            Engine.Run(0.5f);
            Assert.True(t.position.x < -59f);
            Assert.Equal("rifle", eq.Weapon1);
            Assert.Equal("rifle", eq.equippedweapon);

            // The shotgun asks for nothing.
            t.position = new Vector3(-57f, t.position.y, 0f);
            Engine.Run(0.5f);
            Stick("Horizontal", 0f);
            Engine.Step();
            Assert.Equal("shotgun", eq.Weapon1);
            Assert.Equal(new[] { "shotgun", "smg", "shield", "telenade", "nade" }, eq.weaponlist);
            Assert.Same(eq.Guns.GetComponentInChildren<Shotgun>().Bullet, shoot.Projectile);
            NoExceptions();
        }

        [Fact]
        public void Shield_ThrowsAShieldThatFallsThenSwaysForwardEachCycle()
        {
            GameObject player = Landed();
            // Key 3 draws the default third slot, the shield.
            Key("3");
            Press("Fire1");
            Sway sway = Object.FindObjectOfType<Sway>();
            Rigidbody body = sway.GetComponent<Rigidbody>();
            Engine.Run(0.5f);
            Assert.True(body.useGravity);
            Assert.True(body.velocity.y < 0f);
            // Within 1 s, gravity is switched off and the velocity becomes the local vector (1, 0,
            // speed) turned into world space.
            Assert.True(Engine.RunUntil(() => !body.useGravity, 1f));
            Assert.Equal(sway.transform.TransformDirection(new Vector3(1f, 0f, sway.speed)), body.velocity);
            NoExceptions();
        }
    }
}
