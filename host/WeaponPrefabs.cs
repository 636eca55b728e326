using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using static Host.Build;

namespace Host
{
    /// <summary>The projectiles that the guns and gadgets fire: each a prefab tagged "Bullet" with its
    /// script, a BulletName, a Rigidbody and a collider, named as the death effects look them up.</summary>
    public partial class WeaponPrefabs
    {
        readonly Dictionary<Type, GameObject> byWeapon = new Dictionary<Type, GameObject>();

        public WeaponPrefabs()
        {
            byWeapon[typeof(Rifle)] = Round("Bullet", typeof(Weapon1Bullet));
            byWeapon[typeof(Smg)] = Round("Smallbullet", typeof(Weapon2Bullet));
            byWeapon[typeof(Enforcer)] = Round("EnforcerBullet", typeof(Weapon5Bullet));
            byWeapon[typeof(Needler)] = Round("Needle", typeof(NeedleBullet));
            GameObject beam = Round("Railgun_Bullet", typeof(Railgun_Bullet));
            beam.Add<LineRenderer>();
            byWeapon[typeof(Railgun)] = beam;
            byWeapon[typeof(Shotgun)] = Slugs();
            byWeapon[typeof(Grenade)] = Bullet("Grenade", typeof(Grenade_Bullet), "PixelExplosion", "BOOM", "Splash");
            byWeapon[typeof(Jump_Nade)] = Bullet("Telenade", typeof(Jump_Nade_Bullet), "Telepoint");
            byWeapon[typeof(Smoke_Nade)] = Bullet("Smokenade", typeof(SmokeNade), "Smoke");
            byWeapon[typeof(Push_Nade)] = Bullet("Pushnade", typeof(Pushnade));
            byWeapon[typeof(GravityMultiplier)] = Bullet("GravityMulti", typeof(GravityMulti_Bullet));
            byWeapon[typeof(PulseClear)] = Bullet("PulseClear", typeof(PulseSize));
            byWeapon[typeof(Rotateshield)] = Bullet("Rotatingshield", typeof(Rotatingshiels_Bullet));
            byWeapon[typeof(Grapplehook)] = Bullet("Grapple", typeof(Weapon3Bullet), "Explosion Hit", "Particles");
            // The shield generator throws a shield that sways forward and drops.
            byWeapon[typeof(Shield)] = Bullet("ShieldGen", typeof(Sway));
            Gadgets();
        }

        /// <summary>The drone (and lava fireball): a hunter that flies at its target.</summary>
        public readonly GameObject Drone = Hunter(false);

        /// <summary>The invasion drone: an electric hunter that chases the player.</summary>
        public readonly GameObject AttackDrone = Hunter(true);

        /// <summary>The touchdown chip, with its attack virus.</summary>
        public readonly GameObject Chip = MakeChip();

        /// <summary>The death cube that the dropper lets fall.</summary>
        public readonly GameObject Cube = MakeCube();

        static GameObject Hunter(bool electric)
        {
            GameObject d = StandIn.Engine.Prefab(electric ? "AttackDrone" : "Drone");
            d.Add<NetworkIdentity>();
            d.Add<Rigidbody>(r => r.useGravity = false);
            d.Add<SphereCollider>(c => c.radius = 0.5f);
            d.Add<AudioSource>(a => a.playOnAwake = false);
            Round_Hunter h = d.Add<Round_Hunter>(r => { r.rbody = d.GetComponent<Rigidbody>(); r.fireelectric = electric; });
            // Its marker: a sprite with an info panel, shown as the hunter nears its target.
            GameObject marker = Obj("Indicator", d.transform);
            marker.Add<SpriteRenderer>();
            Obj("Info", marker.transform);
            h.Indicator = marker.Add<IndicatorUI>(i => { i.detectionrangefar = 40f; i.detectionrangeclose = 15f; i.offtimer = 3; });
            Fill(h, "target");
            return d;
        }

        static GameObject MakeChip()
        {
            GameObject c = StandIn.Engine.Prefab("Chip");
            c.tag = "Chip";
            c.Add<Rigidbody>();
            Box(c, new Vector3(1f, 1f, 1f));
            GameObject body = Obj("ChipBody", c.transform);
            Box(body, new Vector3(1.5f, 1.5f, 1.5f), true);
            Touchdownchip chip = body.Add<Touchdownchip>();
            chip.virusprotocol = Obj("Virus", body.transform).Add<AttackVirus>(v => Set(v, "chip", chip));
            chip.attackprogram = Obj("Attackprogram", body.transform).Add<MeshRenderer>().transform;
            Fill(chip);
            Fill(chip.virusprotocol, "target");
            return c;
        }

        static GameObject MakeCube()
        {
            GameObject c = StandIn.Engine.Prefab("DeathCube");
            c.Add<Rigidbody>();
            Box(c, new Vector3(2f, 2f, 2f));
            return c;
        }

        public GameObject For(Type weapon) => byWeapon.TryGetValue(weapon, out GameObject b) ? b : null;

        /// <summary>A gun's round (and the turrets'): its script, the hit effect that it plays and the trail that it
        /// leaves behind when it goes.</summary>
        public static GameObject Round(string name, Type script)
        {
            return Bullet(name, script, new string[0], round =>
            {
                Offer(round, "rb", round.GetComponent<Rigidbody>());
                Offer(round, "hitPrefab", Obj("Hit", round.transform, null, false).Add<ParticleSystem>());
                Offer(round, "trail", Obj("Trail", round.transform).Add<TrailRenderer>());
            });
        }

        /// <summary>The shotgun's shell: the centre slug (Weapon6Bullet, named as the death effect
        /// reads it) with four pellets (ShotgunSlugs) that take their shooter from it and fly off on
        /// their own, each turned a little from the centre.</summary>
        static GameObject Slugs()
        {
            string[] parts = { "Slugs", "Trail/Explosion Hit", "Explosion Burst" };
            Action<Component> hit = c => c.transform.Find("Trail/Explosion Hit").gameObject.Add<ParticleSystem>();
            GameObject shell = Bullet("Slugs", typeof(Weapon6Bullet), parts, hit);
            for (int i = 0; i < 4; i++)
            {
                GameObject pellet = Bullet("Slugs_mini", typeof(ShotgunSlugs), parts, hit);
                pellet.transform.SetParent(shell.transform, false);
                pellet.transform.localPosition = new Vector3(i % 2 == 0 ? -0.3f : 0.3f, i < 2 ? -0.3f : 0.3f, 0f);
                pellet.transform.localRotation = Quaternion.Euler(i < 2 ? 3f : -3f, i % 2 == 0 ? -3f : 3f, 0f);
            }
            return shell;
        }

        static GameObject Bullet(string name, Type script, params string[] children) => Bullet(name, script, children, null);

        static GameObject Bullet(string name, Type script, string[] children, Action<Component> setup)
        {
            GameObject b = StandIn.Engine.Prefab(name);
            b.tag = "Bullet";
            b.Add<Rigidbody>(r => r.useGravity = false);
            b.Add<SphereCollider>(c => c.radius = 0.1f);
            b.Add<BulletName>();
            foreach (string path in children)
            {
                Transform parent = b.transform;
                foreach (string part in path.Split('/'))
                    parent = parent.Find(part) ?? Obj(part, parent, null, false).transform;
            }
            foreach (Transform child in b.transform) child.gameObject.Add<ParticleSystem>();
            Component c = b.AddComponent(script);
            setup?.Invoke(c);
            Fill(c);
            return b;
        }
    }
}
