using System.Linq;
using Assets.Scripts.Networking.Hub;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>Scene 2, "Mainframe": the match. GameMaster with the three maps and the mode
    /// objects, the hub, the network manager, the sound manager, the loading screen, the spawn
    /// points and the cameras and panels of the match HUD.</summary>
    public static class MainframeScene
    {
        /// <summary>The player prefab that the network manager spawns for each connection.</summary>
        public static GameObject Player { get; private set; }

        public static void Build()
        {
            // The match runs on its own network manager: a lobby manager that came along from the
            // title or the lobby goes first.
            Object.DestroyImmediate(GameObject.Find("LobbyManager"));
            Obj("NetworkManager").Add<NetworkManager_Server>();
            Match();
        }

        /// <summary>The match's objects, which the lobby scene builds too.</summary>
        public static void Match()
        {
            WeaponPrefabs weapons = new WeaponPrefabs();
            Player = PlayerPrefab.Build(weapons);

            HubManager hub = Obj("Hub").Add<HubManager>();
            Sounds(Obj("GameManager"));
            Loading load = Obj("Loading", null, "Loading").Add<Loading>(l => l.screen = Obj("Screen", l.transform));
            // The options and loadout keeper, as the title has it: the title's copy stays and this one
            // drops; after a leave that destroyed that copy, this one loads the saved loadout.
            Fill(TitleScene.Control());
            Obj("ReflectionProbe", null, "reflection").Add<Reflectionprobebake>(r => r.probe = r.gameObject.Add<ReflectionProbe>());

            GameObject spawns = Obj("Spawnmaster", null, "Spawnmaster");
            Vector3[] points = { new Vector3(10f, 1.2f, 0f), new Vector3(-10f, 1.2f, 0f), new Vector3(0f, 1.2f, 10f), new Vector3(0f, 1.2f, -10f) };
            foreach (Vector3 p in points) Obj("Spawn", spawns.transform, p, "Spawn").Add<NetworkStartPosition>();

            GameObject gm = Obj("GameMaster", null, new Vector3(0f, 5f, 0f));
            GameMaster master = gm.Add<GameMaster>(g =>
            {
                g.hub = hub;
                g.load = load;
                g.NVMap = Map("NVMap", weapons);
                g.Taiyo = Map("Taiyo", weapons);
                g.Monolith = Map("Monolith", weapons);
            });
            GameObject floor = Obj("Floor", null, new Vector3(0f, -0.5f, 0f), "Map");
            Box(floor, new Vector3(400f, 1f, 400f));
            CombatGear.Wall();

            GameObject ui = Obj("MatchUI");
            master.GameOver_Canvas = Obj("GameOver_Canvas", ui.transform, null, false);
            master.roundoverpanel = Obj("RoundOverPanel", ui.transform, null, false);
            Text(master.roundoverpanel.transform, "Text");
            master.changetimeUI = Text(ui.transform, "ChangeTime", "", false);
            master.scoreboard = Text(ui.transform, "Scoreboard");
            master.theWatchers = Obj("Watchers", ui.transform, null, false).transform;
            master.standbyCamera = Obj("StandbyCamera", null, new Vector3(0f, 30f, -30f)).transform;
            master.standbyCamera.gameObject.Add<Camera>();
            GameObject chatCamera = Obj("ChatCamera");
            master.chatCamera = chatCamera.transform;
            GameObject chatText = Obj("ChatText", Obj("Chat", Obj("StatsPanel", chatCamera.transform).transform).transform);
            master.ChatText = chatText.transform;
            master.chatText = chatText.Add<Chat>(c => c.chatlog = Text(chatText.transform, "ChatLog"));
            master.voter = Obj("Vote", ui.transform).Add<Vote>(v => v.votetext = Text(v.transform, "VoteText", "", false));
            Button(master.voter.transform, "VoteEndButton", master.voteend);
            master.nameInputPanel = Obj("NameInputPanel", ui.transform).transform;
            master.sceneCam = Obj("SceneCam").transform;
            master.namecamstuff = Obj("NameCam", null, null, false);
            master.namecamlistener = master.namecamstuff.Add<AudioListener>();
            master.modeinfo = Obj("ModeInfo", ui.transform).Add<Modeinfo>(m =>
            {
                m.dminfo = Text(m.transform, "DmInfo");
                m.datainfo = Text(m.transform, "DataInfo");
                m.lavainfo = Text(m.transform, "LavaInfo");
                m.endTimer = Obj("EndTimer", m.transform).transform;
                m.background = Image(m.transform, "Background");
            });
            master.postprocess = Obj("PostProcess").Add<PostProcessSettings>(p =>
            {
                p.gameObject.Add<PostProcessVolume>();
                foreach (string f in new[] { "post1", "post2", "post3", "Underwater" }) Set(p, f, StandIn.Engine.Asset<PostProcessProfile>(f));
            });
            master.probe = GameObject.FindGameObjectWithTag("reflection").GetComponent<Reflectionprobebake>();

            Modes(master, weapons);
            HudObjects.Scene(master);
            PracticeRange.Build();
            MapFeatures.Build(master);
            ModeObjects.Build(master);
        }

        /// <summary>A map root, off until MapChange turns it on, with its drone master.</summary>
        static GameObject Map(string name, WeaponPrefabs weapons)
        {
            GameObject map = Obj(name, null, null, false);
            map.Add<DroneMaster>(d =>
            {
                d.drone = weapons.Drone;
                d.dronespawns = new[] { Obj("DroneSpawn", map.transform, new Vector3(20f, 15f, 20f)).transform };
            });
            return map;
        }

        /// <summary>The objects of the round modes: drones' portal, lava and hill, the touchdown goal
        /// and chip, the lobby course, the arena, the cube dropper, the falling debris and the walls.</summary>
        static void Modes(GameMaster master, WeaponPrefabs weapons)
        {
            master.invasionportal = Obj("InvasionPortal", null, new Vector3(0f, 20f, 40f), null, false);
            GameObject lava = Obj("Lava", null, new Vector3(0f, -5f, 0f), "Lava");
            master.lava = lava;
            master.magma = lava.Add<Lava>(l =>
            {
                l.magma = lava;
                l.boxcol = Box(lava, new Vector3(400f, 1f, 400f));
                l.fireball = weapons.Drone;
            });
            Fill(master.magma);
            GameObject hill = Obj("Hill", null, new Vector3(0f, 0f, 30f));
            master.Hill = hill;
            Box(hill, new Vector3(6f, 4f, 6f), true);
            hill.Add<Hill>(h => h.magma = master.magma);
            Fill(hill.GetComponent<Hill>());
            foreach (int i in Enumerable.Range(0, 3)) Obj("HillSpawn", null, new Vector3(30f * (i - 1), 1f, 30f), "Hillspawn");
            foreach (int i in Enumerable.Range(0, 3)) Obj("FireballSpawn", null, new Vector3(40f * (i - 1), 30f, -30f), "Fireballspawn");
            GameObject goal = Obj("Goal", null, new Vector3(0f, 0f, -40f));
            master.Goal = goal;
            Box(goal, new Vector3(6f, 4f, 6f), true);
            Fill(goal.Add<TouchdownGoal>());
            foreach (int i in Enumerable.Range(0, 3)) Obj("GoalSpawn", null, new Vector3(30f * (i - 1), 1f, -40f), "Goalspawn");
            master.Chip = weapons.Chip;
            master.Waypoint = Obj("Waypoint", null, null, false);
            master.Arena = Obj("Arena");
            master.Arena.Add<Arena>(a => a.announcement = Text(a.transform, "Announcement"));
            master.Arenawall = Obj("Arenawall", null, null, false);
            master.Arenawall.Add<SphereCollider>(c => { c.radius = 20f; c.enabled = false; });
            master.Deathcubedropper = Obj("Deathcubedropper", null, new Vector3(0f, 60f, 0f), null, false);
            master.Deathcubedropper.Add<Cubedropper>(c => c.cube = weapons.Cube);
            master.Fallensky = Obj("Fallensky");
            master.Fallensky.Add<Fallenskydebris>(f => f.debris = Obj("Debris", f.transform, null, false));
            master.antigrav = Obj("Antigrav", null, new Vector3(0f, 0f, 60f)).Add<MonolithTriggerZone>(m => m.TriggerSlider = Slider(m.transform, "TriggerSlider", 0f));
            Box(master.antigrav.gameObject, new Vector3(8f, 4f, 8f), true);
            master.wallbreak = Obj("Walls").Add<WalbreakMaster>(w => w.walls = new GameObject[0]);
            master.multiPass = new GameObject[0];
        }

        /// <summary>The sound manager on "GameManager": each group's sounds with blank clips.</summary>
        static void Sounds(GameObject manager)
        {
            var groups = new (string, (string, int)[])[]
            {
                ("WPN", new[] { ("Rifle", 4), ("Shotgun", 4), ("RailGun_Shoot", 2), ("RailGun_Aim", 2), ("SMG", 3), ("SilencedPistol", 4), ("ShieldGen", 4), ("ShieldGen_Deploy", 4),
                    ("RotateShield", 2), ("TeleNade", 4), ("TeleNadeTeleport", 4), ("Nade", 4), ("NadeExplode", 3), ("SmokeNade", 4), ("SmokeNade_Disperse", 1), ("SmokeNade_Glitch", 12), ("PulseClear", 4) }),
                ("EventFX", new[] { ("Scope", 2), ("Dash", 4), ("HurtNoShield", 4), ("HurtShield_Glitch", 4), ("HurtNoShield_Glitch", 4), ("HurtNoShield_Bottom", 8) }),
                ("ENEMY", new[] { ("Turtle_Shoot", 4) }),
            };
            manager.Add<AudioManager>(a => a.groups = groups.Select(g => new AudioManager.SoundGroup
            {
                name = g.Item1,
                sounds = g.Item2.Select(s => new AudioManager.Sound
                {
                    name = s.Item1,
                    clips = Enumerable.Range(0, s.Item2).Select(i => StandIn.Engine.Asset<AudioClip>(s.Item1 + i)).ToArray()
                }).ToArray()
            }).ToArray());
        }

        /// <summary>Starts hosting, as the hub does once its code check has passed and its match is
        /// made, and adds the local player. The check never passes here, so only the tests begin
        /// here, behind it; the start program hosts no match.</summary>
        public static GameObject Host()
        {
            StandIn.Network.Host();
            return StandIn.Network.AddPlayer(Player, true, new Vector3(0f, 1.2f, 0f));
        }
    }
}
