/*
 * Build assembles the player prefab around one root object. It adds the root's networking,
 * collision and audio components, then the soldier rig, the hit zones, the camera rig, the HUD and
 * the gear hierarchy, and then the player scripts, each wired to objects that already exist. Gun
 * makes one object per weapon or gadget script under Guns, Akimbo, Melee or MovementGear and hands
 * it the shared hand, aim and HUD references through the weapon delegate. Link, CombatGear.Add,
 * the Fill pass, GadgetGear and HudObjects.Player run only after every script is on the root, and
 * the sliders are set after those calls.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>The networked player: the root with its scripts, the soldier rig, the camera rig,
    /// the hit zones named "1" to "3" on layer 22, the HUD and the gear with every weapon and gadget.</summary>
    public static class PlayerPrefab
    {
        /// <summary>
        /// The WeaponPrefabs argument supplies each gun's bullet through For and the attack drone
        /// for DroneMiddleman; the returned root is the whole prefab.
        /// </summary>
        public static GameObject Build(WeaponPrefabs bullets)
        {
            GameObject root = StandIn.Engine.Prefab("Player");
            root.tag = "MyPlayer";
            root.Add<NetworkIdentity>();
            // The standing shape that Player_Controller restores on landing (and, as centervalue, on standing up).
            Vector3 standing = new Vector3(0.13f, -0.3f, 0.13f);
            // The controller spans -0.3 ± 1.15, so y from -1.45 to 0.85 around the root.
            root.Add<CharacterController>(c => { c.center = standing; c.height = 2.3f; c.radius = 0.5f; });
            // This trigger capsule keeps the default centre, so it spans y -1.15 to 1.15, sitting
            // 0.3 higher than the controller.
            root.Add<CapsuleCollider>(c => { c.height = 2.3f; c.radius = 0.5f; c.isTrigger = true; });
            root.Add<SphereCollider>(c => c.radius = 1f);
            root.Add<AudioListener>();
            root.Add<AudioSource>(a => a.playOnAwake = false);
            root.Add<NetworkAnimator>();

            // The soldier and its rig.
            GameObject player = Obj("Player", root.transform);
            // The 1.15 drop puts the soldier's origin at the bottom of the trigger capsule.
            GameObject soldier = Obj("Soldier", player.transform, new Vector3(0f, -1.15f, 0f));
            Animator animator = soldier.Add<Animator>();
            GameObject model = Obj("Digital_Soldier", soldier.transform, "Enemybody");
            model.Add<MeshRenderer>(r => r.materials = new[] { StandIn.Engine.Asset<Material>("Soldier"), StandIn.Engine.Asset<Material>("ForceField") });
            soldier.Add<Gun_Aim>(g => g.Soldier = model.transform);
            // Hips, Abdomen, Spine and Chest are nested at zero offset; the head and both hands
            // hang off Chest, and Camsway and the weapons use them.
            Transform chest = Obj("Chest", Obj("Spine", Obj("Abdomen", Obj("Hips", soldier.transform).transform).transform).transform).transform;
            Transform head = Obj("Head", chest, new Vector3(0f, 0.6f, 0f)).transform;
            Transform lhand = Obj("LHand", chest, new Vector3(-0.4f, 0f, 0.3f)).transform;
            Transform rhand = Obj("RHand", chest, new Vector3(0.4f, 0f, 0.3f)).transform;
            Obj("Electricity", player.transform).Add<ParticleSystem>();
            GameObject particles = Obj("Particles", root.transform);
            Obj("Walljump", particles.transform).Add<ParticleSystem>();
            Obj("Teleport", particles.transform).Add<ParticleSystem>();
            GameObject statsUI = Obj("StatsUI", player.transform);
            Obj("Noodle", statsUI.transform);
            Obj("Noodle_DC", statsUI.transform);

            // Hit zones: 1 head, 2 body, 3 legs, standing out of the controller and the other colliders
            // of the root, so that shots meet them first.
            float[] heights = { 1.4f, 0.1f, -1.2f };
            for (int i = 0; i < 3; i++)
            {
                // Zones are named "1", "2" and "3" and centred at 1.4, 0.1 and -1.2. With height
                // 1.3 they span 0.75–2.05, -0.55–0.75 and -1.85–-0.55, so they meet end to end.
                // Their 0.65 radius is wider than the root's 0.5.
                GameObject zone = Obj((i + 1).ToString(), root.transform, new Vector3(0f, heights[i], 0f), "Enemy");
                zone.layer = 22;
                zone.Add<CapsuleCollider>(c => { c.radius = 0.65f; c.height = 1.3f; });
            }
            // The body that the crosshair scan reads (layer 13, Enemy): a trigger inside the root's
            // capsule, so shots still meet the zones and the capsule first. The root's own colliders
            // are on the Ignore Raycast layer, which the scan passes and the shotgun's pellets hit.
            root.layer = 2;
            GameObject scanned = Obj("Body", root.transform, "Enemy");
            scanned.layer = 13;
            scanned.Add<CapsuleCollider>(c => { c.radius = 0.45f; c.height = 2.2f; c.isTrigger = true; });

            // The camera rig: MainCam (yaw/pitch) > Pivot (sway) > Cam > Camchild (the camera).
            GameObject mainCam = Obj("MainCam", player.transform, new Vector3(0f, 0.8f, 0f));
            GameObject pivot = Obj("Pivot", mainCam.transform);
            pivot.Add<Camsway>(c => c.head = head);
            // The camera sits 4.5 behind, 0.6 to the side of and 0.2 above the pivot, and MainCam
            // is itself 0.8 above the player object.
            GameObject cam = Obj("Cam", pivot.transform, new Vector3(0.6f, 0.2f, -4.5f));
            GameObject camchild = Obj("Camchild", cam.transform);
            Camera camera = camchild.Add<Camera>();
            GameObject uiCam = Obj("UICam", camchild.transform);
            Camera uiCamera = uiCam.Add<Camera>();
            uiCam.Add<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration>();
            // Aim is a child of the camera 30 units ahead, so it turns with the view; Shoot,
            // MovementGadget and every weapon get this same object.
            GameObject aim = Obj("Aim", camchild.transform, new Vector3(0f, 0f, 30f));

            // The HUD.
            GameObject hud = Obj("HUD", root.transform);
            RectTransform statsPanel = Obj("StatsPanel", hud.transform).AddComponent<RectTransform>();
            Text ammotext = Text(hud.transform, "AmmoText");
            GameObject ammopanel = Obj("AmmoPanel", hud.transform);
            ammopanel.Add<Text>();
            GameObject crosshairs = Obj("Crosshairs", hud.transform);
            GameObject quitmenu = Obj("QuitMenu", hud.transform);
            // Quickoptions is made in the same off state as the chat and score objects; the back
            // button and the sensitivity slider are later put inside it.
            IngameMenu menu = quitmenu.Add<IngameMenu>(m => { m.Hints = Image(quitmenu.transform, "Hints"); m.Quickoptions = Obj("Quickoptions", quitmenu.transform, null, false); });
            Button(quitmenu.transform, "OptionsButton", menu.Options);
            Button(quitmenu.transform, "HintsButton", menu.Hintonoff);
            Button(quitmenu.transform, "LeaveButton", () => menu.Leavegame(1));
            menu.backButton = Button(menu.Quickoptions.transform, "BackButton", menu.Options);
            GameObject tabmenu = Obj("TabMenu", hud.transform);
            GameObject chat = Obj("PlayerChat", hud.transform, null, false);
            Text(chat.transform, "ChatLine");
            GameObject scoreUI = Obj("ScoreUI", root.transform, null, false);

            // The gear: Gear > Guns > one object per gun and gadget; the left-hand copies under
            // Akimbo; the sword under Melee; the movement gadgets beside them.
            GameObject gear = Obj("Gear", root.transform, new Vector3(0.3f, 0.3f, 0.6f));
            GameObject guns = Obj("Guns", gear.transform);
            // This spawn point is made but not handed to Shoot, which gets the Guns and Akimbo
            // transforms as its bullet spawns.
            Obj("BulletSpawnPoint", gear.transform, new Vector3(0f, 0f, 0.7f));
            GameObject akimbo = Obj("Akimbo", root.transform, new Vector3(-0.3f, 0.3f, 0.6f));
            GameObject melee = Obj("Melee", root.transform);
            GameObject movement = Obj("MovementGear", root.transform);

            // The Hitmark image is created here under Crosshairs, so Shoot must be added before
            // MovementGadget, which reads shoot.Hitmark.
            Shoot shoot = root.Add<Shoot>(s => { s.mainCam = camera; s.Aim = aim; s.Gear = gear; s.AkimboGear = akimbo; s.StatsPanel = statsPanel; s.Crosshairs = crosshairs.transform; s.bulletspawn = guns.transform; s.Akimbobulletspawn = akimbo.transform; s.Hitmark = Image(crosshairs.transform, "Hitmark"); });
            Gadget gadget = root.Add<Gadget>();
            MovementGadget moveGadget = root.Add<MovementGadget>(m => { m.mainCam = camera; m.Aim = aim; m.Gear = gear; m.StatsPanel = statsPanel; m.Hitmark = shoot.Hitmark; });
            // One delegate shared by every weapon, so all guns and gadgets point at the same
            // hands, aim and HUD objects.
            Action<MonoBehaviour> weapon = w =>
            {
                Offer(w, "Lhand", lhand);
                Offer(w, "Rhand", rhand);
                Offer(w, "Aim", aim);
                Offer(w, "StatsPanel", statsPanel);
                Offer(w, "ammotext", ammotext);
                Offer(w, "ammopanel", ammopanel);
            };
            // Fourteen scripts go under Guns, six guns and eight gadgets.
            foreach (Type t in new[] { typeof(Rifle), typeof(Railgun), typeof(Shotgun), typeof(Smg), typeof(Enforcer), typeof(Needler),
                typeof(Shield), typeof(GravityMultiplier), typeof(PulseClear), typeof(Rotateshield), typeof(Jump_Nade), typeof(Smoke_Nade), typeof(Grenade), typeof(Push_Nade) })
                Gun(guns.transform, t, bullets, weapon);
            // Smg, Enforcer and Needler get a second, separate object under Akimbo, so two
            // instances of each script exist.
            foreach (Type t in new[] { typeof(Smg), typeof(Enforcer), typeof(Needler) })
                Gun(akimbo.transform, t, bullets, weapon);
            Gun(melee.transform, typeof(Ninjato), bullets, weapon);
            foreach (Type t in new[] { typeof(Grapplehook), typeof(Booster), typeof(Boostpad) })
                Gun(movement.transform, t, bullets, weapon);

            root.Add<Status>();
            // centervalue is the same vector as the controller's centre above, so standing up
            // restores that exact shape.
            Player_Controller pc = root.Add<Player_Controller>(p => { p.UICam = uiCam; p.Player = player; p.centervalue = standing; p.maincam = mainCam; p.quitmenu = quitmenu.transform; p.playerchat = chat; p.StatsPanel = statsPanel; });
            root.Add<PlayerStats>(s => { s.UIcam = uiCam; s.Cam = cam.transform; s.StatsPanel = statsPanel; s.scoreUI = scoreUI.transform; s.scorescript = scoreUI.Add<ScoreUI>(); });
            CameraSwitch camswitch = root.Add<CameraSwitch>(c => { c.Campapa = mainCam; c.Cam = cam; c.Camchild = camchild; c.Pivot = pivot; c.Player = root; c.Head = head; c.crosshairs = crosshairs.transform; });
            root.Add<Soldier_Animator>(s => { s.anim = animator; s.player = root; });
            root.Add<Melee>();
            root.Add<Equipment>(e => { e.Guns = guns; e.Akimbo = akimbo; e.Melee = melee; });
            root.Add<PlayerBase>(b => b.roundtima = Text(hud.transform, "RoundTime").gameObject.Add<RoundTime>());
            GameObject arrow = Obj("Pointyarrow", hud.transform, null, false);
            root.Add<Gamemodes>(g => { g.pointypoint = arrow.Add<Pointyarrow>(); g.Pointyarrow = arrow.transform; });
            root.Add<DroneMiddleman>(d => d.attackdrone = bullets.AttackDrone);
            root.Add<GameStateSync>();
            root.Add<Customization>(c => { c.body = model.GetComponent<MeshRenderer>(); c.colors = new[] { Blank<Material>("colorblue") }; });
            root.Add<Wallet>();
            MapFeatures.Player(root, hud.transform);
            root.Add<Thefall>();
            root.Add<Spawn_Player>();
            root.Add<Relay>();
            root.Add<Spectate_Player>();
            MyPlayer_Control control = root.Add<MyPlayer_Control>(m =>
            {
                m._player = player;
                m.playercam = camera;
                m.UIcam = uiCamera;
                m.UIcamobj = uiCam;
                m.quitmenu = quitmenu.transform;
                m.tabmenu = tabmenu.transform;
                m.playerChat = chat.transform;
                m.TargetIcon = Obj("TargetIcon", root.transform).transform;
            });

            GameObject drone = Obj("CameraDrone", cam.transform);
            drone.Add<SphereCollider>(c => c.isTrigger = true);
            // The hitbox reads the SphereCollider added on the line before, through
            // GetComponent<Collider>, so these two lines must keep their order.
            Cameradronehitdetect hitbox = drone.Add<Cameradronehitdetect>(d => { d.camgraphic = drone.Add<MeshRenderer>(); d.hitbox = drone.GetComponent<Collider>(); });
            GameObject spectate = Obj("SpectateCam", root.transform);
            spectate.layer = 2;
            // The free spectator camera is kinematic and without gravity, and on the Ignore
            // Raycast layer like the root.
            Rigidbody freecam = spectate.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; r.drag = 5f; });
            spectate.Add<SphereCollider>();
            spectate.Add<SpectateCam>(s => { s.rbody = freecam; s.specCam = Obj("specCam", spectate.transform, null, false); s.thiscam = s.specCam.Add<Camera>(); s.Listener = s.specCam.Add<AudioListener>(); });

            // Linking runs once all the root's scripts exist.
            Link(root);
            CombatGear.Add(root, melee, animator, aim);
            // Fill receives every MonoBehaviour in the prefab, including scripts on inactive
            // objects, because of the true argument.
            foreach (Component c in root.GetComponentsInChildren<MonoBehaviour>(true)) Fill(c, "music", "Instantiatedcam", "Deathflash", "multipass", "arena", "needle1", "needle2", "nood", "dc");
            WeaponPrefabs.GadgetGear(root);
            HudObjects.Player(root, hud);
            // The quick options' sensitivity slider, made once the player's own sliders are linked.
            Slider sensitivity = Slider(menu.Quickoptions.transform, "Sensitivity", camswitch.mouseSensitivity);
            // Every change sends the whole slider to CameraSwitch.mousesensitivity, not just the
            // new value.
            sensitivity.onValueChanged.AddListener(v => camswitch.mousesensitivity(sensitivity));
            // Each gun and gadget starts full, as Equipment.bulletreset fills them: a magazine on a
            // gun's ammo slider (which gunon loads), 100 on a movement gadget's charge.
            foreach (MonoBehaviour w in new[] { guns, akimbo, movement }.SelectMany(g => g.GetComponentsInChildren<MonoBehaviour>(true)))
                foreach (FieldInfo f in w.GetType().GetFields().Where(f => f.FieldType == typeof(Slider) && f.Name.StartsWith("ammo")))
                    ((Slider)f.GetValue(w)).value = w.transform.parent == movement.transform ? 100f : Convert.ToSingle(w.GetType().GetField("clipcap").GetValue(w));
            // Seven scripts go to MyPlayer_Control in this order; CameraSwitch, Equipment and
            // Melee are fetched from the root rather than taken from local variables.
            control.scripts = new MonoBehaviour[] { pc, shoot, root.GetComponent<CameraSwitch>(), root.GetComponent<Equipment>(), moveGadget, gadget, root.GetComponent<Melee>() };
            return root;
        }

        /// <summary>One gun or gadget: its script on an object that stays active, the gun model that
        /// gunon/gunoff switch, the holstered display model, the first-person model and the hand
        /// positions.</summary>
        static void Gun(Transform parent, Type script, WeaponPrefabs bullets, Action<MonoBehaviour> shared)
        {
            // The object is named after the script's type name, so an Akimbo Smg and a Guns Smg
            // share the name "Smg" under different parents.
            GameObject g = Obj(script.Name, parent);
            MonoBehaviour w = (MonoBehaviour)g.AddComponent(script);
            foreach (string child in new[] { "Gun", "Displayweapon", "FPSGun" })
                Offer(w, child, Obj(child, g.transform, null, child != "Gun"));
            foreach (string child in new[] { "Lhandpos", "Rhandpos" })
                Offer(w, child, Obj(child, g.transform));
            // For may give null; then no bullet is offered and the script keeps whatever it has.
            // Otherwise the same prefab goes to Offer under both Bullet and Projectile.
            GameObject bullet = bullets.For(script);
            if (bullet != null)
                foreach (string f in new[] { "Bullet", "Projectile" })
                    Offer(w, f, bullet);
            // The shared references are offered last, after the model children and the bullet.
            shared(w);
        }
    }
}
