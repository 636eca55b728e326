using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>The map features of the Mainframe and the Multipass: the rocks that the antigrav zone
    /// floats, the breakable walls, the gates that want a pass (teleport, planetarium, weapon pickup)
    /// with their warning zone, the laser, the turrets, the signs, water and props of the Monolith map, the
    /// passes that GameMaster hands out and the one lying in the scene; on the player its wallet
    /// parts and footsteps; on the title screen the gear that a pass unlocks.</summary>
    public static class MapFeatures
    {
        /// <summary>Passes by mode (GameMaster.multiPass is indexed mode - 1): drones, lava, touchdown.</summary>
        public static readonly string[] Passcodes = { "b1", "r1", "g1" };

        public static void Build(GameMaster master)
        {
            master.multiPass = Passcodes.Select(code => Pass(StandIn.Engine.Prefab("Multipass_" + code), code, false)).ToArray();
            Pass(Obj("MainframePass", null, new Vector3(-80f, 1.2f, 0f)), "z1", true);

            // The rocks are in the scene from the start, where the zone's Start finds them by tag.
            foreach (float x in new[] { -7f, 7f })
            {
                GameObject rock = Obj("FloatingRock", null, new Vector3(x, 2f, 60f), "MovingRocks");
                Box(rock, new Vector3(2f, 2f, 2f));
                rock.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
                rock.Add<Movetopos>(m => { m.speed = 100; m.targetobj = Obj("RockTarget", null, new Vector3(x, 12f, 60f)).transform; });
            }
            Obj("Junkclean").Add<Junkclean>();

            Transform map = master.Monolith.transform;
            master.wallbreak.walls = new[] { Wall(master.NVMap.transform, new Vector3(0f, 2f, 40f)), Wall(map, new Vector3(-60f, 2f, 15f)) };
            Obj("PracticeTarget", map, new Vector3(-60f, 2f, 25f)).Add<Practice_Target>(t =>
            {
                t.gameObject.Add<MeshRenderer>();
                t.gameObject.Add<SphereCollider>(c => { c.radius = 1f; c.isTrigger = true; });
                Box(t.gameObject, new Vector3(4f, 4f, 0.5f));
                t.particles = Obj("Burst", t.transform).Add<ParticleSystem>();
            });
            Gates(map);
            Laser(map);
            GameObject turret = Turret("Turret_Turtle", "Turtle");
            Obj("Light", turret.transform, new Vector3(0f, 3f, 0f)).Add<ParentToObj>(p => p.autodetatch = true);
            // Turrets stand at the scene's root, where the weapons that hit them look for their core.
            Object.Instantiate(turret, new Vector3(60f, 1f, 40f), Quaternion.Euler(0f, 90f, 0f));
            GameObject hornet = Turret("Turret_Hornet", "Hornet");
            Obj("Rotor", hornet.transform, new Vector3(0f, 3f, 0f)).Add<Hornet_Rotor>(r => r.rotate = 360f);
            Object.Instantiate(hornet, new Vector3(90f, 8f, -80f), Quaternion.identity);

            Text sign = Text(Obj("Sign", map, new Vector3(-60f, 3f, 40f)).transform, "InfoPanel", "Monolith");
            Zone(Obj("InfoPoint", map, new Vector3(-60f, 1f, 40f)), new Vector3(4f, 4f, 4f)).gameObject
                .Add<InfoTextchange>(i => { i.infopanel = sign; i.info = "Stand in the ring to raise the rocks"; });
            Zone(Obj("BattleArea", map), new Vector3(200f, 60f, 200f)).gameObject.Add<Leavingarea>();
            GameObject coin = Obj("TheCoin", map, new Vector3(-40f, 1f, 40f), "coin");
            Zone(coin, new Vector3(1f, 1f, 1f));
            coin.Add<TheCoin>(c => c.Coin = Obj("Coin", coin.transform));
            Zone(Obj("Arcade", map, new Vector3(-30f, 1f, 40f)), new Vector3(2f, 3f, 2f)).gameObject.Add<TheArcade>();
            GameObject water = Obj("Water", map, new Vector3(-80f, 1f, 40f));
            Zone(water, new Vector3(6f, 4f, 6f));
            water.Add<Watertrigger>(w => { w.Flatwater = Obj("Flatwater", water.transform, null, false).transform; w.Sexywater = Obj("Sexywater", water.transform).transform; });
            Obj("Fan", map, new Vector3(0f, 10f, -60f)).Add<Rotatethings>(r => { r.y = true; r.rotate = 1f; });
            Obj("Workshop", master.Taiyo.transform, new Vector3(30f, 3f, -60f)).Add<Workshop>(w =>
            {
                w.mat = Blank<Material>("Screen");
                w.textures = Enumerable.Range(0, 3).Select(i => Blank<Texture2D>("Screen" + i)).ToArray();
            });
        }

        /// <summary>A pass: a bobbing pickup with its code; a mainframe pass runs for one day, the others seven.</summary>
        static GameObject Pass(GameObject p, string code, bool mainframe)
        {
            p.layer = 2;
            p.Add<SphereCollider>(c => { c.radius = 1f; c.isTrigger = true; });
            p.Add<Bobbing>();
            p.Add<Multipass>(m => { m.Passcode = code; m.mainframepass = mainframe; m.Tadaa = Obj("Tadaa", p.transform).Add<ParticleSystem>(); });
            return p;
        }

        /// <summary>A trigger volume on the Ignore Raycast layer, which the aim and ground rays pass.</summary>
        static BoxCollider Zone(GameObject g, Vector3 size)
        {
            g.layer = 2;
            return Box(g, size, true);
        }

        static GameObject Wall(Transform map, Vector3 position)
        {
            GameObject wall = Obj("BreakableWall", map, position, "Map");
            Box(wall, new Vector3(6f, 4f, 0.5f));
            return wall;
        }

        /// <summary>A two-way gate with its door, the zone before it that warns without the pass, the
        /// planetarium and a railgun on a stand; the gate and the railgun want the lava pass, the
        /// planetarium the mainframe pass.</summary>
        static void Gates(Transform map)
        {
            Zone(Obj("PassRequired", map, new Vector3(-60f, 1f, -30f)), new Vector3(10f, 4f, 10f)).gameObject
                .Add<Multipassrequired>(m => { m.access = "r1"; m.message = "Multipass required"; });
            GameObject gate = Obj("TeleportGate", map, new Vector3(-60f, 1f, -30f));
            Zone(gate, new Vector3(4f, 4f, 1f));
            gate.Add<teleportpoint>(t =>
            {
                t.access = "r1";
                t.teleport = true;
                t.point1 = Obj("GateFar", map, new Vector3(-60f, 1.2f, -22f)).transform;
                t.point2 = Obj("GateNear", map, new Vector3(-60f, 1.2f, -38f)).transform;
                t.obj = new[] { Obj("DoorClosed", gate.transform), Obj("DoorOpen", gate.transform, null, false) };
                t.Colliders = new[] { Box(Obj("Barrier", map, new Vector3(-60f, 2f, -29f)), new Vector3(4f, 4f, 0.5f)) };
                t.Mesh = new[] { t.Colliders[0].gameObject.Add<MeshRenderer>() };
            });

            GameObject dome = Obj("Planetarium", map, new Vector3(-80f, 1f, -30f));
            Zone(dome, new Vector3(4f, 4f, 4f));
            dome.Add<Planetarium>(p =>
            {
                p.Walls = Obj("Walls", dome.transform, null, false);
                p.Glass = Obj("Glass", dome.transform, null, false);
                p.Stars = Obj("Stars", dome.transform, null, false);
                p.toturnoff = new[] { Obj("Sky", dome.transform) };
            });
            Zone(Obj("RailgunStand", map, new Vector3(-40f, 1f, -30f)), new Vector3(2f, 2f, 2f)).gameObject
                .Add<Pickup>(p => { p.access = "r1"; p.gunname = "railgun"; });
        }

        /// <summary>A laser along +z that stops at a block 20 units on (layer 15).</summary>
        static void Laser(Transform map)
        {
            GameObject emitter = Obj("Lazer", map, new Vector3(60f, 1.5f, -40f));
            GameObject stop = Obj("LazerStop", map, new Vector3(60f, 1.5f, -20f), "Map");
            stop.layer = 15;
            Box(stop, new Vector3(4f, 4f, 1f));
            emitter.Add<LazerBeam>(l =>
            {
                l.beamStart = Obj("BeamStart", emitter.transform);
                l.beamEnd = Obj("BeamEnd", emitter.transform);
                l.beam = Obj("Beam", emitter.transform, null, false);
                l.Lazer = l.beam.transform;
                l.line = l.beam.Add<LineRenderer>(r => r.sharedMaterial = Blank<Material>("Beam"));
            });
        }

        /// <summary>A turret prefab: the patrolling root with its core's health, the body that aims
        /// and holds the muzzle, the weak point named Turret_core and the "sight" trigger.</summary>
        static GameObject Turret(string name, string tag)
        {
            GameObject t = StandIn.Engine.Prefab(name);
            t.tag = tag;
            t.Add<AudioSource>();
            Turret_Core core = t.Add<Turret_Core>(c => c.Explosion = Obj("Explosion", t.transform, null, false).Add<ParticleSystem>());
            GameObject body = Obj("Turret_body", t.transform, new Vector3(0f, 1f, 0f));
            GameObject weak = Obj("Turret_core", t.transform, tag);
            Box(weak, new Vector3(1.5f, 1f, 1.5f));
            weak.Add<Turret_Weak>();
            // Its round, named as the death effect reads it; its hits are the map's, as the laser's are.
            GameObject shot = WeaponPrefabs.Round("Turret_Bullet", typeof(Weapon1Bullet));
            shot.GetComponent<BulletName>().Name = "Map";
            Turret main = t.Add<Turret>(m =>
            {
                m.Turret_body = body;
                m.Turret_core = core;
                m.bullet_spawn_point = Obj("Muzzle", body.transform, new Vector3(0f, 0f, 1f)).transform;
                m.projectile = shot.GetComponent<Rigidbody>();
            });
            main.main = main;
            GameObject sight = Obj("sight", t.transform);
            sight.Add<AudioSource>();
            Zone(sight, new Vector3(30f, 6f, 30f));
            sight.Add<Turret>(s => s.main = main);
            return t;
        }

        /// <summary>The player's wallet parts: the warning text in the HUD and the badges of the passes,
        /// off until a pass shows them; and the footstep trigger where its feet touch the floor (the
        /// controller's bottom, 0.3 under the soldier).</summary>
        public static void Player(GameObject root, Transform hud)
        {
            Wallet w = root.GetComponent<Wallet>();
            w.Requirementwarning = Text(hud, "Requirementwarning");
            foreach (string b in new[] { "R", "B", "G", "Z", "O" })
                typeof(Wallet).GetField("Multipass" + b).SetValue(w, Obj("Multipass" + b, root.transform, new Vector3(0.3f, -0.2f, -0.5f), null, false).transform);
            GameObject feet = Obj("Feet", root.transform.Find("Player/Soldier"), new Vector3(0f, -0.2f, 0f));
            feet.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
            Zone(feet, new Vector3(0.6f, 0.2f, 0.6f));
            feet.Add<AudioSource>(a => { a.playOnAwake = false; a.clip = Blank<AudioClip>("Step"); });
            feet.Add<Steps>();
        }

        /// <summary>On the title's loadout: one set of item buttons per pass, each with the pass icon
        /// as its first child.</summary>
        public static void GearUnlocks(Transform loadout)
        {
            string[] items = { "pulseclear", "rotateshield", "boostpad" };
            for (int i = 0; i < Passcodes.Length; i++)
            {
                GameObject set = Obj("Multipass_" + Passcodes[i], loadout);
                Image(set.transform, "Icon");
                Button item = loadout.Find("Item_" + items[i]).GetComponent<Button>();
                set.Add<MultipassGearUnlocks>(g => { g.Access = Passcodes[i]; Set(g, "weapons", new[] { item }); });
            }
        }
    }
}
