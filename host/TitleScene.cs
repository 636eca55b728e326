/*
 * Builds the title scene and wires each button to the component it drives. After the camera, click
 * sound and lobby manager, it creates the GameControl keeper. It fills the keeper's slot, item and
 * sprite fields by name through reflection on the instance Control returns, while the button
 * lambdas reach GameControl through its static control. The character presets and stats, the six
 * options tabs and the two scene-change buttons follow.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>Scene 1, "Title_Screen": the GameControl singleton with the loadout editor, the
    /// character presets and stats, the options menu, the buttons that leave for a match and the
    /// lobby manager that a Steam invite joins through.</summary>
    public static class TitleScene
    {
        /// <summary>
        /// Each name is used three ways: as the suffix of an Item_ button, as the argument to
        /// equipweapon and, through the mapping in Build, as the stem of a GameControl sprite
        /// field, which must exist for every entry.
        /// </summary>
        public static readonly string[] Items =
        {
            "ninjato", "rifle", "railgun", "shotgun", "smg", "silencedpistol", "needler", "telenade", "nade", "smokenade",
            "pushnade", "shield", "gravmulti", "pulseclear", "rotateshield", "grapple", "booster", "boostpad"
        };

        public static void Build()
        {
            GameObject canvas = Obj("Canvas");
            GameObject camera = Obj("Main Camera", null, "MainCamera");
            camera.Add<Camera>();
            camera.Add<AudioListener>();
            camera.Add<UnityStandardAssets.ImageEffects.MotionBlur>();
            camera.Add<Motionbluroff>();
            GameObject clicker = Obj("MenuClicker");
            clicker.Add<MenuClickerSound>(m => m.audio = clicker.Add<AudioSource>(a => { a.playOnAwake = false; a.clip = m.click = Blank<AudioClip>("click"); }));

            // The lobby manager that a Steam invite accepted here joins through; it goes on to the lobby.
            Obj("LobbyManager", null, "Lobbymanager").Add<Prototype.NetworkLobby.LobbyManager>();
            GameControl gc = Control();
            Transform loadout = Obj("Loadout", canvas.transform).transform;
            // The slot buttons and the sets they fill: the third image is the gadget slot, the sixth the
            // slot-3 gadget.
            int[] sets = { 1, 2, 6, 4, 5, 3 };
            // i runs 1 to 6 for the names while sets is indexed from 0: for i = 3, Weapon3 calls
            // weaponloadout(sets[2]), which is 6.
            for (int i = 1; i <= 6; i++)
            {
                // This is copied into a per-pass local because the for variable i is one variable
                // shared by every pass; a lambda reading i would see 7 once the loop ends.
                int set = sets[i - 1];
                Button press = Button(loadout, "Weapon" + i, () => GameControl.control.weaponloadout(set));
                // GetField sees only public fields and returns null for a missing name, which
                // makes SetValue throw, so Weapon1UI to Weapon6UI and Weapon1press to Weapon6press
                // must exist on GameControl.
                typeof(GameControl).GetField("Weapon" + i + "UI").SetValue(gc, press.GetComponent<Image>());
                typeof(GameControl).GetField("Weapon" + i + "press").SetValue(gc, press);
            }
            foreach (string item in Items)
            {
                string name = item;
                Button(loadout, "Item_" + item, () => GameControl.control.equipweapon(name));
                // Four items break the item + "UI" pattern: grapple maps to grapplehookUI, and
                // ninjato, rifle and railgun map to capitalised names; smg, for example, gives
                // smgUI.
                string field = item == "grapple" ? "grapplehookUI" : item == "ninjato" ? "NinjatoUI" : item == "rifle" ? "RifleUI" : item == "railgun" ? "RailgunUI" : item + "UI";
                typeof(GameControl).GetField(field).SetValue(gc, Blank<Sprite>(item));
            }
            MapFeatures.GearUnlocks(loadout);
            gc.black = Blank<Sprite>("black");
            Button(loadout, "Loadout1", () => GameControl.control.loadout1());
            Button(loadout, "Loadout2", () => GameControl.control.loadout2());
            Button(loadout, "Loadout3", () => GameControl.control.loadout3());
            gc.points = Text(canvas.transform, "Points");

            GameObject characters = Obj("Characters", canvas.transform);
            Slot1Char presets = characters.Add<Slot1Char>();
            characters.Add<Slot2Char>();
            Button(characters.transform, "Char1", presets.SetToChar1);
            Button(characters.transform, "Char2", presets.SetToChar2);
            foreach (string stat in new[] { "Speed", "Stamina", "Shield", "Health" })
                Text(characters.transform, stat).gameObject.Add<ChangeStatValue>();

            Options(canvas.transform);

            GameObject loading = Obj("LoadingScreen", canvas.transform, null, false);
            Change_Scene play = Obj("PlayButton", canvas.transform).Add<Change_Scene>();
            Change_Scene lobby = Obj("LobbyButton", canvas.transform).Add<Change_Scene>(c => c.loadingobj = loading);
            // The indices follow the Scenes table: 2 is Mainframe and 3 is LobbyScene. Only the
            // lobby button is given the loading screen.
            Button(play.transform, "Click", () => play.ChangeToScene(2));
            Button(lobby.transform, "Click", () => lobby.ChangeToScene(3));
        }

        /// <summary>The tagged options and loadout keeper (SettingsControl, GameControl), which the
        /// match scenes build too.</summary>
        public static GameControl Control()
        {
            GameObject control = Obj("GameControl", null, "GameControl");
            control.Add<SettingsControl>();
            return control.Add<GameControl>();
        }

        static void Options(Transform canvas)
        {
            GameObject options = Obj("Options", canvas);
            List<CanvasGroup> tabs = new List<CanvasGroup>();
            // All six tabs are created before any is wired, since each tab's events refer to the
            // other five.
            for (int i = 0; i < 6; i++) tabs.Add(Obj("Tab" + i, options.transform).Add<CanvasGroup>());
            for (int i = 0; i < 6; i++)
            {
                // Removing the current tab leaves five, which fill otherGroup1 to otherGroup5 in
                // tab order; for tab 2 they are tabs 0, 1, 3, 4 and 5.
                List<CanvasGroup> others = tabs.FindAll(t => t != tabs[i]);
                OptionsUIEvents events = tabs[i].gameObject.Add<OptionsUIEvents>(o =>
                {
                    o.thisGroup = tabs[i];
                    o.otherGroup1 = others[0];
                    o.otherGroup2 = others[1];
                    o.otherGroup3 = others[2];
                    o.otherGroup4 = others[3];
                    o.otherGroup5 = others[4];
                });
                Button(options.transform, "TabButton" + i, () => { events.EnableThisGroup(); events.DisableOtherGroups(); });
            }
            // Tab 0 holds the video and volume settings and tab 1 the help pages; tabs 2 to 5 get
            // no content here.
            Transform video = tabs[0].transform;
            foreach (string label in new[] { "Resolution", "vSync", "Quality", "Mastervol", "Musicvol" })
                Text(video, label).gameObject.Add<Linkforsettings>();
            // Find looks up a child named Resolution under video, so this must come after the
            // label loop that gives video its Resolution text.
            ChangeResolution resolution = Obj("ResolutionControl", video).Add<ChangeResolution>(r => r.resolutionText = video.Find("Resolution").GetComponent<Text>());
            Button(video, "ResolutionUp", resolution.IncreaseResolution);
            Button(video, "ResolutionDown", resolution.DecreaseResolution);
            Button(video, "ResolutionApply", resolution.SetResolution);
            Slider(video, "MasterSlider", 1f).gameObject.Add<ControlVolume>();

            Transform help = tabs[1].transform;
            Nextpage pages = Obj("Pages", help).Add<Nextpage>(n =>
            {
                n.page1 = Obj("Page1", help);
                n.page2 = Obj("Page2", help);
                n.page3 = Obj("Page3", help);
            });
            Button(help, "NextPage", pages.switchpage);
            Quit quit = Obj("Quit", options.transform).Add<Quit>();
            Button(quit.transform, "Click", quit.Quit_Game);
        }
    }
}
