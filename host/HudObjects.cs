using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using static Host.Build;

namespace Host
{
    /// <summary>The HUD's own parts. On the player: the scope readout (Scopescan), the name plate over
    /// the soldier (ScanObjInfo), the compass needle (Pointyarrow, north) and the music that the
    /// first spawn turns on with the cameras (Music). In the Mainframe: each map's ambience, an info
    /// board (ScanObjInfo), the cutscene director (PauseTimeline), the video screen (Playvideo) and
    /// the scanline overlay (Scanline).</summary>
    public static class HudObjects
    {
        public static void Player(GameObject root, GameObject hud)
        {
            Scopescan scope = Obj("Scope", hud.transform).Add<Scopescan>(s =>
            {
                s.caminfo = root.GetComponent<CameraSwitch>();
                s.shootie = root.GetComponent<Shoot>();
                s.gadget = root.GetComponent<MovementGadget>();
                s.eq = root.GetComponent<Equipment>();
            });
            Fill(scope);
            Transform plate = root.transform.Find("Player/StatsUI");
            plate.gameObject.Add<ScanObjInfo>(s =>
            {
                s.isplayer = true;
                s.nameinfo = Text(plate, "Name");
                s.healthinfo = Slider(plate, "Health", 0f);
                s.shieldinfo = Slider(plate, "Shield", 0f);
            });
            Obj("North", root.GetComponent<CameraSwitch>().Compass).Add<Pointyarrow>(p => p.north = true);

            // The player's cameras start off: the first spawn (MyPlayer_Control.makevis) turns them
            // on together with the music.
            MyPlayer_Control control = root.GetComponent<MyPlayer_Control>();
            control.music = Obj("Music", root.transform, null, false);
            AudioClip[] songs = Enumerable.Range(0, 3).Select(i => Blank<AudioClip>("Song" + i)).ToArray();
            control.music.Add<AudioSource>(a => { a.playOnAwake = false; a.clip = songs[0]; });
            control.music.Add<Music>(m => m.songs = songs);
            control.playercam.enabled = false;
            control.UIcam.enabled = false;
        }

        public static void Scene(GameMaster master)
        {
            master.mapAudio = new[] { master.NVMap, master.Taiyo, master.Monolith }
                .Select(m => Obj("Ambience", m.transform).Add<AudioSource>(a => a.clip = Blank<AudioClip>(m.name + "Ambience"))).ToArray();
            GameObject board = Obj("InfoBoard", null, new Vector3(0f, 12f, 50f));
            board.Add<ScanObjInfo>(s =>
            {
                s.distance = Text(board.transform, "Height");
                s.timetimer = Text(board.transform, "Time");
                s.dronetimer = Text(board.transform, "NextDrone");
            });
            GameObject cutscene = Obj("Cutscene");
            cutscene.Add<PauseTimeline>(p => p.director = cutscene.Add<PlayableDirector>(d => d.enabled = false));
            Obj("VideoScreen", null, new Vector3(0f, 10f, 80f)).Add<Playvideo>(p => p.movie = Blank<MovieTexture>("Video"));
            Obj("Scanlines").Add<Scanline>(s => s.scanLineImage = Blank<Texture2D>("Scanline"));
        }
    }
}
