/*
 * Tests spectating, the HUD and sound in a hosted match. Ada is hosted, and Bob or Cy join through
 * Join, before input goes through Engine and the results are read from component fields, UI text
 * and AudioSources. Landed and Sound are shared helpers; the relay test adds a local Shot that
 * fires a bullet at a camera drone for a chosen shooter. Durations such as 2.1 s bracket the 2 s
 * spectate delay that the first test pins down.
 */
using System.Collections.Generic;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Playables;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>J21 spectating, J22 the HUD and J23 sound, in a hosted match.</summary>
    public class HudTests : GameTest
    {
        /// <summary>Spawned, fallen from the raised lava-mode spawn to the floor, spawn protection over.</summary>
        static GameObject Landed()
        {
            GameObject player = Spawned(Match.Host("Ada"));
            // Spawned is not enough here, because the lava-mode spawn is raised. This helper waits
            // up to 10 s more for the CharacterController to report that it is on the floor.
            Assert.True(Engine.RunUntil(() => player.GetComponent<CharacterController>().isGrounded, 10f));
            return player;
        }

        /// <summary>
        /// Only direct children of GameManager are searched, so a name that is not found throws on
        /// GetComponent.
        /// </summary>
        static AudioSource Sound(string name) => GameObject.Find("GameManager").transform.Find(name).GetComponent<AudioSource>();

        // ---- J21 spectating ----

        [Fact]
        public void J21_Spectate_OHidesThePlayerAfter2s_FreeCameraMoves_OAgainRespawns()
        {
            GameObject player = Spawned(Match.Host("Ada"));
            GameObject body = player.transform.Find("Player").gameObject;
            SpectateCam spec = player.GetComponentInChildren<SpectateCam>();
            Press(KeyCode.O);
            // At 1.9 s the body is still shown and by 2.1 s it is hidden, which puts the delay
            // between the two.
            Engine.Run(1.9f);
            Assert.True(body.activeSelf);
            Engine.Run(0.2f);
            Assert.False(body.activeSelf);
            // The rigidbody is no longer kinematic, so physics moves the free camera.
            Assert.True(spec.camon && spec.specCam.activeSelf && !spec.rbody.isKinematic);
            Assert.True(GameMaster.GM.theWatchers.gameObject.activeSelf);

            // Forward moves the free camera where it looks, without gravity.
            Vector3 start = spec.transform.position;
            Engine.Axis("Vertical", 1f);
            Engine.Run(0.5f);
            Engine.Axis("Vertical", 0f);
            // Holding Vertical for 0.5 s moves it more than 5 along z, while its height stays
            // equal to 3 decimals: no gravity.
            Assert.True(spec.transform.position.z > start.z + 5f);
            Assert.Equal(start.y, spec.transform.position.y, 3);
            // Let go, it comes to rest.
            Engine.Run(2f);
            Vector3 rest = spec.transform.position;
            Engine.Run(1f);
            // After a 2 s settle, it drifts less than 0.05 over the following second.
            Assert.True(Vector3.Distance(rest, spec.transform.position) < 0.05f);

            Press(KeyCode.O);
            Engine.Run(2.1f);
            Assert.False(spec.camon || spec.specCam.activeSelf || GameMaster.GM.theWatchers.gameObject.activeSelf);
            Assert.False(body.activeSelf);
            // Leaving the free camera hides the body for up to 2.1 s. The player then reappears
            // exactly on one of the NetworkStartPositions.
            Assert.True(Engine.RunUntil(() => body.activeSelf, 2.1f));
            Assert.Contains(player.transform.position, Object.FindObjectsOfType<NetworkStartPosition>().Select(p => p.transform.position));
            NoExceptions();
        }

        [Fact]
        public void SpectateCam_Fire1FollowsThePlayerUnderTheCrosshair_POVSkipsIndex0_Fire2LetsGo()
        {
            GameObject ada = Landed();
            SpectateCam spec = ada.GetComponentInChildren<SpectateCam>();
            Press(KeyCode.O);
            Engine.Run(2.1f);
            // The extra step lets the free camera be set up before Bob is placed relative to it.
            Engine.Step();
            // Bob stands 20 ahead, his body zone "2" (layer 22) in the middle of the view.
            GameObject bob = Join("Bob", spec.transform.position + new Vector3(0f, -0.1f, 20f));
            Press("Fire1");
            // The target is a child of Bob, so its root is compared.
            Assert.Same(bob.transform, spec.target.root);
            Assert.False(spec.GetComponent<SphereCollider>().enabled);
            Engine.Run(1f);
            Assert.True(Vector3.Distance(spec.transform.position, bob.transform.position) < 1f);
            // While following, the camera is pulled back to a local z of -19.35, checked to 2
            // decimals.
            Assert.Equal(-19.35f, spec.specCam.transform.localPosition.z, 2);

            // POV goes through GameMaster.players from index 1: Ada, at 0, is never chosen.
            Assert.Equal(new[] { "Ada", "Bob" }, GameMaster.GM.players.Select(p => p.name));
            Press("POV");
            Press("POV");
            // With two players, each POV press lands on index 1. After two presses the target is
            // Bob's own root transform, not the child that Fire1 picked.
            Assert.Same(bob.transform, spec.target);
            Assert.True(spec.specCam.transform.localPosition.z < 0f);
            Press("Fire2");
            // Fire2 clears the target, ends spectating and turns the sphere collider back on.
            Assert.True(spec.target == null && !spec.spectate && spec.GetComponent<SphereCollider>().enabled);
            NoExceptions();
        }

        [Fact]
        public void SpectatePlayer_PageUpListsThePlayersByScoreName_WatchesOne()
        {
            GameObject ada = Match.Host("Ada");
            // The wait lasts until the host has a score entry, so that PageUp lists Ada.
            Assert.True(Engine.RunUntil(() => GameMaster.GM.Scores.ContainsKey("Ada"), 10f));
            GameObject bob = Join("Bob", new Vector3(5f, 1.2f, 5f));
            Spectate_Player watch = ada.GetComponent<Spectate_Player>();
            Press(KeyCode.PageUp);
            Engine.Step();
            // The list holds the player objects in the order Ada, then Bob.
            Assert.Equal(new[] { ada, bob }, watch.player);
            Assert.True(watch.spectating);
            // lookat is parented to the watched player and placed at his position.
            Assert.Same(watch.playerbeingwatched.transform, watch.lookat.parent);
            Assert.Equal(watch.playerbeingwatched.transform.position, watch.lookat.position);

            // A name whose player is not there yet is added when he arrives.
            watch.addplayer("Cy");
            GameObject cy = Join("Cy", new Vector3(-5f, 1.2f, 5f));
            Engine.Step();
            // Cy's name was added before he existed; one frame after he joins, his object is in
            // the list.
            Assert.Contains(cy, watch.player);
            // The watched player leaves: another is watched.
            watch.spectateplayer(bob);
            NetworkServer.Destroy(bob);
            Engine.Step();
            // Watching a player who is then destroyed must switch to another live player within 1
            // s.
            Assert.True(Engine.RunUntil(() => watch.spectating && watch.playerbeingwatched != null, 1f));
            NoExceptions();
        }

        [Fact]
        public void Relay_AnothersBulletDownsTheOwnersCameraDrone_OwnBulletsPass_RespawnTurnsItOn()
        {
            GameObject ada = Landed();
            GameObject bob = Join("Bob", ada.transform.position + new Vector3(0f, 0f, 30f));
            Cameradronehitdetect drone = ada.GetComponentInChildren<Cameradronehitdetect>();
            Cameradronehitdetect bobs = bob.GetComponentInChildren<Cameradronehitdetect>();
            // Ada's own drone has no camgraphic set.
            Assert.Null(drone.camgraphic);
            GameObject Shot(GameObject shooter, Cameradronehitdetect at)
            {
                // Shot fires Ada's rifle projectile up through a drone with a chosen shooter set,
                // then steps two frames so that the hit can register.
                GameObject b = Object.Instantiate(ada.GetComponent<Shoot>().Projectile, at.transform.position, Quaternion.identity);
                b.GetComponent<BulletName>().playerobject = shooter;
                b.GetComponent<Rigidbody>().velocity = Vector3.up * 10f;
                Engine.Step(2);
                return b;
            }

            Shot(ada, drone);
            // A bullet from the drone's owner leaves its hitbox on.
            Assert.True(drone.hitbox.enabled);
            // Bob's drone as the host sees it: only Bob's own client reports hits on it.
            Shot(ada, bobs);
            Assert.True(bobs.hitbox.enabled && bobs.camgraphic.enabled);
            Shot(bob, drone);
            // Bob's bullet takes down Ada's drone.
            Assert.False(drone.hitbox.enabled);

            // Respawning (here on leaving the spectator camera) resets the stats and turns it on.
            Press(KeyCode.O);
            Engine.Run(2.1f);
            Press(KeyCode.O);
            // Spawning again through O, 2.1 s and O turns the hitbox back on within 4.2 s.
            Assert.True(Engine.RunUntil(() => Shown(ada), 4.2f));
            Assert.True(drone.hitbox.enabled);
            NoExceptions();
        }

        // ---- J22 HUD ----

        [Fact]
        public void J22_Hud_ScopeReadsTheCrosshairTarget_ArrowsPoint_NamePlateShowsStats()
        {
            GameObject ada = Landed();
            // The move is to (100, y, 100), where the view ahead is clear for the scope.
            ada.transform.position = new Vector3(100f, ada.transform.position.y, 100f);
            Engine.Step();
            Scopescan scope = ada.GetComponentInChildren<Scopescan>();
            Transform cam = ada.GetComponent<CameraSwitch>().Camchild.transform;
            GameObject bob = Join("Bob", cam.position + cam.forward * 20f);
            Engine.Step(2);
            Assert.Equal("Bob", scope.nameinfo.text);
            // Bob placed 20 along the camera's view reads 19.55; at 150 he reads 149.55. The
            // readout is the same 0.45 short in both cases.
            Assert.Equal(19.55f, float.Parse(scope.distanceinfo.text), 3);
            // Grapple range is lit at 20 but not at 150.
            Assert.True(scope.grapplerange.enabled);
            Assert.Equal(Color.green, scope.detection.color);
            bob.transform.position = cam.position + cam.forward * 150f;
            Engine.Step(2);
            Assert.Equal(149.55f, float.Parse(scope.distanceinfo.text), 3);
            Assert.False(scope.grapplerange.enabled);
            // Off him, looking down at the floor.
            bob.transform.position += cam.right * 5f;
            // Strong downward mouse input for one frame moves the crosshair off Bob and onto the
            // floor. The readout then shows "- - -" and turns red.
            Engine.Axis("Mouse Y", -8f);
            Engine.Step();
            Engine.Axis("Mouse Y", 0f);
            Engine.Step(2);
            Assert.Equal("- - -", scope.nameinfo.text);
            Assert.Equal(Color.red, scope.detection.color);

            // The lava round's objective arrow turns toward the hill at its own height; the
            // compass needle stays north as the player turns.
            Transform arrow = ada.GetComponent<Gamemodes>().Pointyarrow;
            Vector3 hill = GameMaster.GM.Hill.transform.position - arrow.position;
            Assert.True(arrow.gameObject.activeSelf);
            // The expected heading is atan2(x, z) in degrees, wrapped into 0 to 360. A hill
            // direction of (1, 0, 1) gives 45, and (-1, 0, 0) gives -90 + 360 = 270.
            Assert.Equal((System.Math.Atan2(hill.x, hill.z) * 180 / System.Math.PI + 360) % 360, arrow.eulerAngles.y, 1);
            Transform north = ada.GetComponent<CameraSwitch>().Compass.Find("North");
            ada.transform.Rotate(0f, 90f, 0f);
            Engine.Step();
            // After the player turns 90 degrees, the needle's world rotation is still zero.
            Assert.Equal(Vector3.zero, north.eulerAngles);

            // The plate over the soldier shows the name, then health and shield every 0.5 s.
            Transform plate = ada.transform.Find("Player/StatsUI");
            Assert.Equal("Ada", plate.Find("Name").GetComponent<Text>().text);
            ada.GetComponent<PlayerStats>().TakeDamage(10, "Map", "Lava");
            Engine.Run(0.5f);
            // Lava for 10 takes the shield from 30 to 20 and leaves health at 50. The sliders show
            // this after the 0.5 s refresh.
            Assert.Equal(20f, plate.Find("Shield").GetComponent<Slider>().value);
            Assert.Equal(50f, plate.Find("Health").GetComponent<Slider>().value);
            NoExceptions();
        }

        [Fact]
        public void Music_TurnsOnWithTheFirstSpawn_AltNTogglesSongs_NSkips()
        {
            GameObject ada = Spawned(Match.Host("Ada"));
            AudioSource music = ada.transform.Find("Music").GetComponent<AudioSource>();
            // Single also checks that exactly one map ambience object is active.
            AudioSource ambience = GameMaster.GM.mapAudio.Single(a => a.gameObject.activeInHierarchy);
            Assert.True(music.gameObject.activeSelf && ambience.isPlaying);
            // The music object is active on spawn, but nothing plays until Alt+N is pressed.
            Assert.False(music.isPlaying);

            Engine.Key(KeyCode.LeftAlt, true);
            Press(KeyCode.N);
            Engine.Key(KeyCode.LeftAlt, false);
            Engine.Step();
            Assert.True(music.isPlaying);
            Assert.StartsWith("Song", music.clip.name);

            int songs = music.played.Count;
            Press(KeyCode.N);
            Engine.Step();
            Assert.True(music.isPlaying && ambience.isPlaying);
            // N moves to another song, adding one entry to played, while the ambience keeps
            // playing.
            Assert.Equal(songs + 1, music.played.Count);

            Engine.Key(KeyCode.LeftAlt, true);
            Press(KeyCode.N);
            Engine.Key(KeyCode.LeftAlt, false);
            Engine.Step();
            // A second Alt+N stops both the music and the ambience.
            Assert.False(music.isPlaying || ambience.isPlaying);

            // Alt and N held for two frames turn it on once.
            Engine.Key(KeyCode.LeftAlt, true);
            Engine.Key(KeyCode.N, true);
            // Holding both keys for two frames toggles the music only once, so it ends up playing
            // rather than on and then off again.
            Engine.Step(2);
            Engine.Key(KeyCode.N, false);
            Engine.Key(KeyCode.LeftAlt, false);
            Assert.True(music.isPlaying);
            NoExceptions();
        }

        [Fact]
        public void SceneHud_BoardVideoScanlinesAndCutsceneKeys()
        {
            Match.Host("Ada");
            Engine.Run(1f);
            Transform board = GameObject.Find("InfoBoard").transform;
            // After 1 s the board shows a height of "12", a time near 1 to one decimal, and the
            // next drone's number.
            Assert.Equal("12", board.Find("Height").GetComponent<Text>().text);
            Assert.Equal(1f, float.Parse(board.Find("Time").GetComponent<Text>().text), 1);
            Assert.Equal(GameMaster.GM.nextdrone.ToString(), board.Find("NextDrone").GetComponent<Text>().text);
            Assert.True(GameObject.Find("VideoScreen").GetComponent<Playvideo>().movie.isPlaying);
            // Engine.Drawn records each draw as a screen rectangle paired with a name; the
            // scanline covers the whole screen.
            KeyValuePair<Rect, string> scan = Engine.Drawn.Single(d => d.Value == "Scanline");
            Assert.Equal(new Rect(0f, 0f, Screen.width, Screen.height), scan.Key);

            PlayableDirector director = GameObject.Find("Cutscene").GetComponent<PlayableDirector>();
            // The cutscene stays off until End is pressed. PageDown then pauses it at speed 0,
            // Home plays it backward at -1, and PageUp plays it forward at 1.
            Assert.False(director.enabled);
            Press(KeyCode.End);
            Assert.True(director.enabled);
            Press(KeyCode.PageDown);
            Assert.Equal(0.0, director.speed);
            Press(KeyCode.Home);
            Assert.Equal(-1.0, director.speed);
            Press(KeyCode.PageUp);
            Assert.Equal(1.0, director.speed);
            NoExceptions();
        }

        // ---- J23 sound ----

        [Fact]
        public void J23_Sound_AShotAScopeAndAHurtPlayThroughTheSoundManager()
        {
            GameObject ada = Landed();
            Press("Fire1");
            AudioSource rifle = Sound("Rifle");
            Assert.True(rifle.isPlaying);
            // The rifle clip is one of Rifle0 to Rifle3, and a spatialBlend of 0 plays it as 2D.
            Assert.Matches("^Rifle[0-3]$", rifle.clip.name);
            Assert.Equal(0f, rifle.spatialBlend);
            Assert.Equal(ada.transform.position, rifle.transform.position);

            Engine.Button("Fire2", true);
            Engine.Step();
            // Pressing the scope plays Scope0 and releasing it plays Scope1. A spatialBlend of 1
            // makes that sound 3D.
            Assert.Equal("Scope0", Sound("Scope").clip.name);
            Engine.Button("Fire2", false);
            Engine.Step();
            Assert.Equal("Scope1", Sound("Scope").clip.name);
            Assert.Equal(1f, Sound("Scope").spatialBlend);

            ada.GetComponent<PlayerStats>().TakeDamage(10, "Map", "Lava");
            // Taking a hit picks one of the HurtNoShield0 to HurtNoShield3 variants and plays the
            // shield glitch, but not the bottom sound.
            Assert.Matches("^HurtNoShield[0-3]$", Sound("HurtNoShield").clip.name);
            Assert.True(Sound("HurtShield_Glitch").isPlaying);
            Assert.False(Sound("HurtNoShield_Bottom").isPlaying);
            NoExceptions();
        }

        [Fact]
        public void Sound_SmokeLoopsAtTheCloud_GlitchSequenceFollowsThePlayerInside_StopsOnLeaving()
        {
            GameObject ada = Landed();
            // Passing true to GetComponentInChildren includes inactive objects, so the smoke
            // grenade's prefab is found even if it is not equipped. It is created 10 units ahead.
            GameObject nade = Object.Instantiate(ada.GetComponentInChildren<Smoke_Nade>(true).Bullet, ada.transform.position + new Vector3(0f, 0f, 10f), Quaternion.identity);
            Engine.Run(1.1f);
            AudioSource disperse = Sound("SmokeNade_Disperse");
            Assert.True(disperse.isPlaying && disperse.loop);
            Assert.Equal(nade.transform.position, disperse.transform.position);
            // After 1.1 s the disperse sound loops at the cloud's position, with its pitch between
            // 0.96 and 1.03.
            Assert.InRange(disperse.pitch, 0.96f, 1.03f);

            nade.transform.position = ada.transform.position;
            Engine.Step(3);
            AudioSource glitch = GameObject.Find("SmokeNade_Glitch").GetComponent<AudioSource>();
            // Once Ada is inside the cloud, the glitch source moves under her, plays once and is
            // 2D.
            Assert.Same(ada.transform, glitch.transform.parent);
            Assert.Single(glitch.played);
            Assert.Equal(0f, glitch.spatialBlend);
            // A variant that ends is followed by another (blank clips never end: the test ends it).
            glitch.Stop();
            Engine.Step();
            Assert.Equal(2, glitch.played.Count);
            // The next variant is one of SmokeNade_Glitch0 to SmokeNade_Glitch11.
            Assert.Matches("^SmokeNade_Glitch([0-9]|1[01])$", glitch.clip.name);

            nade.transform.position = ada.transform.position + new Vector3(0f, 0f, 10f);
            Engine.Step(2);
            Assert.False(glitch.isPlaying);
            // Leaving the cloud stops the glitch and returns its source to GameManager.
            Assert.Same(GameObject.Find("GameManager").transform, glitch.transform.parent);
            // After 25 s the cloud's disperse loop has ended.
            Engine.Run(25f);
            Assert.False(disperse.isPlaying);
            NoExceptions();
        }
    }
}
