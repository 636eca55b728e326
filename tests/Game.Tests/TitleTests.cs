using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;
using static Host.Build;

namespace Game.Tests
{
    public class TitleTests : GameTest
    {
        /// <summary>
        /// Save file under the engine's data path. The tests expect it to exist after play and to
        /// be absent after a lobby round trip, and they expect an unreadable file to be ignored.
        /// </summary>
        static string PlayerInfo => Path.Combine(Engine.DataPath, "PlayerInfo.dat");

        static GameControl Title()
        {
            // Loading alone is not enough; the single step lets the scene start, and J3 relies on
            // control then pointing to the title's newest copy.
            Engine.Load(1);
            Engine.Step();
            return GameControl.control;
        }

        static string[] Labels() => new[] { "Speed", "Stamina", "Shield", "Health" }.Select(s => Find<Text>("Characters/" + s).text).ToArray();

        /// <summary>
        /// Joins the numbers 1 to 6 of the interactable slot buttons: "456" when only slots 4, 5
        /// and 6 are open, and "" when none are.
        /// </summary>
        static string OpenSlots() => string.Concat(Enumerable.Range(1, 6).Where(i => Find<Button>("Weapon" + i).interactable));

        /// <summary>Presses an item's button, then a slot button that it opened, as a player does.</summary>
        static void Equip(string item, int slot)
        {
            Click("Item_" + item);
            // Fails early if the item did not open the wanted slot, so a slot click that would be
            // ignored is caught here rather than in a later assert.
            Assert.Contains(slot.ToString(), OpenSlots());
            Click("Weapon" + slot);
        }

        [Fact]
        public void J2_CharacterPresets_WriteStats_LabelsShowThem()
        {
            Title();
            Click("Char1");
            Engine.Step();
            // A step follows each preset so the labels catch up. The order is Speed, Stamina,
            // Shield, Health: for example, Char1 gives speed 130 and health 95.
            Assert.Equal(new[] { "130", "220", "30", "95" }, Labels());
            Click("Char2");
            Engine.Step();
            Assert.Equal(new[] { "90", "180", "80", "130" }, Labels());
            NoExceptions();
        }

        [Fact]
        public void J3_Loadouts_SavedOnPlay_OneGameControlKept_NextTitleLoadsThem()
        {
            // A match scene with a GameControl of its own, as one started by itself has.
            Engine.Scene(2, "Mainframe", () => Obj("GameControl", null, "GameControl").Add<GameControl>());
            // The title starts with rifle in slot one; railgun replaces it, and the slot image
            // takes the railgun sprite.
            GameControl gc = Title();
            Assert.Equal("rifle", gc.Weapon1);
            Equip("railgun", 1);
            Assert.Equal("railgun", Find<Image>("Weapon1").sprite.name);
            // Loadout2 edits the second set: the needler goes to its slot 2 (L2Weapon2), while
            // loadout 1 keeps smg in its own slot 2.
            Click("Loadout2");
            Equip("needler", 2);
            Click("Loadout1");
            Assert.Equal(new[] { "railgun", "smg", "needler" }, new[] { gc.Weapon1, gc.Weapon2, gc.L2Weapon2 });
            (gc.Name, gc.score, gc.bestscore) = ("Ada", 3, 9);

            // Two steps reach the match scene. By then the save file exists, and the match scene's
            // own GameControl has given way, leaving gc as the only one.
            Click("PlayButton/Click");
            Engine.Step(2);
            Assert.Equal("Mainframe", Scene);
            Assert.True(File.Exists(PlayerInfo));
            Assert.Same(gc, Object.FindObjectsOfType<GameControl>().Single());

            // Back at the title (as IngameMenu.Leavegame goes), the title's copy takes over and loads the save.
            GameControl next = Title();
            Assert.Same(next, Object.FindObjectsOfType<GameControl>().Single());
            // The survivor is the new title copy, not gc, yet it holds gc's loadouts, name and
            // scores, so these values came back from PlayerInfo.dat.
            Assert.NotSame(gc, next);
            Assert.Equal(new[] { "railgun", "smg", "needler" }, new[] { next.Weapon1, next.Weapon2, next.L2Weapon2 });
            Assert.Equal(("Ada", 3, 9), (next.Name, next.score, next.bestscore));
            NoExceptions();
        }

        [Fact]
        public void GameControl_SlotRules_ItemsOpenTheirSlots_SlotThreeAndGadgetSwapImages_ClearsFlags()
        {
            GameControl gc = Title();
            // Each pair is an item and the slots it opens, as OpenSlots digits: for example, the
            // silenced pistol opens slots 1 and 2, and gravmulti opens slots 4 to 6.
            foreach ((string item, string open) in new[] { ("shotgun", "1"), ("silencedpistol", "12"), ("gravmulti", "456"), ("booster", "3") })
            {
                Click("Item_" + item);
                Assert.Equal(open, OpenSlots());
            }
            // Clicking a slot closes every slot. Slot 3 holds the gadget and shows the gadget's
            // sprite.
            Click("Weapon3");
            Assert.Equal("", OpenSlots());
            Assert.Equal("booster", gc.Gadget);
            Assert.Equal("booster", Find<Image>("Weapon3").sprite.name);
            // Slot 6 takes shield and then nade; the later item replaces the earlier one, takes
            // over the image and clears the shield flag.
            Equip("shield", 6);
            Equip("nade", 6);
            Assert.Equal("nade", gc.Weapon3);
            Assert.Equal("nade", Find<Image>("Weapon6").sprite.name);
            Assert.False(gc.shield);
            // Grapple in slot 3 likewise clears the booster flag, and equipweapon with laser
            // leaves every slot closed.
            Equip("grapple", 3);
            Assert.False(gc.booster);
            gc.equipweapon("laser");
            Assert.Equal("", OpenSlots());

            // In slot 1 each new item clears the previous item's flag: rifle then shotgun, and
            // needler then ninjato.
            Equip("rifle", 1);
            Equip("shotgun", 1);
            Assert.False(gc.Rifle);
            Assert.True(gc.shotgun);
            Equip("needler", 1);
            Equip("ninjato", 1);
            Assert.False(gc.needler);
            Equip("pushnade", 4);
            // Switching to loadout 3 clears every item flag set above and shows the black sprite
            // in all six slot images.
            Click("Loadout3");
            Assert.False(gc.shotgun || gc.nade || gc.booster);
            Assert.False(gc.Ninjato || gc.pushnade || gc.grapplehook);
            Assert.All(Enumerable.Range(1, 6), i => Assert.Same(gc.black, Find<Image>("Weapon" + i).sprite));
            NoExceptions();
        }

        [Fact]
        public void GameControl_UnreadableSave_KeepsStartingStatsAndGear()
        {
            Directory.CreateDirectory(Engine.DataPath);
            // Truncated JSON. The title must keep its starting values, speed 100 and the rifle,
            // and must not raise an error.
            File.WriteAllText(PlayerInfo, "{\"Speed\": 1");
            GameControl gc = Title();
            Assert.Equal(100f, gc.Speed);
            Assert.Equal("rifle", gc.Weapon1);
            NoExceptions();
        }

        [Fact]
        public void Change_Scene_LobbyShowsLoadingWithoutSaving_ExitToTitleDropsGameControl()
        {
            GameObject screen = null;
            // Scene 3 plays the lobby: a hidden Screen object, a Loading component pointing to it,
            // and an exit button that changes to scene 1.
            Engine.Scene(3, "LobbyScene", () =>
            {
                screen = Obj("Screen", null, null, false);
                Obj("Loading", null, "Loading").Add<Loading>(l => l.screen = screen);
                Change_Scene exit = Obj("ExitButton").Add<Change_Scene>();
                Button(exit.transform, "Click", () => exit.ChangeToScene(1));
            });
            GameControl gc = Title();
            Click("LobbyButton/Click");
            // The loading screen appears on the click, before the step that loads the lobby, and
            // the same GameControl is still current afterwards.
            Assert.NotNull(GameObject.Find("LoadingScreen"));
            Engine.Step();
            Assert.Equal("LobbyScene", Scene);
            Assert.Same(gc, GameControl.control);

            Click("ExitButton/Click");
            // Leaving shows the lobby's loading screen at once. After one step gc is destroyed
            // (Unity's overloaded == reports a destroyed object as null) and the title is back.
            Assert.True(screen.activeSelf);
            Engine.Step();
            Assert.True(gc == null);
            Assert.Equal("Title_Screen", Scene);
            // A further step gives the title a new GameControl. Neither scene change writes the
            // save file.
            Engine.Step();
            Assert.NotNull(GameControl.control);
            Assert.False(File.Exists(PlayerInfo));
            NoExceptions();
        }

        [Fact]
        public void J4_Options_LabelsRegistered_ResolutionApplied_TabsPagesClickBlurQuit()
        {
            Title();
            SettingsControl s = SettingsControl.settings;
            // The settings hold references to the five option texts, which are matched here by
            // object name.
            Assert.Equal(new[] { "Resolution", "vSync", "Quality", "Mastervol", "Musicvol" },
                new[] { s.resolutionText, s.vsynccount, s.Qualitycount, s.MasterVolume, s.MusicVolume }.Select(t => t.name));
            Click("ResolutionApply");
            // Applying writes the current screen size as width x height.
            Assert.Equal(Screen.width + "x" + Screen.height, s.resolutionText.text);

            Click("TabButton2");
            // Of tabs 0 to 5, only tab 2 has alpha 1.
            Assert.Equal(new[] { 0f, 0f, 1f, 0f, 0f, 0f }, Enumerable.Range(0, 6).Select(i => Find<CanvasGroup>("Tab" + i).alpha));
            Nextpage pages = Find<Nextpage>("Pages");
            Assert.False(pages.page2.activeSelf || pages.page3.activeSelf);
            // Two NextPage clicks move from page 1 to page 3, and only the current page stays
            // active.
            Click("NextPage");
            Click("NextPage");
            Assert.Equal(new[] { false, false, true }, new[] { pages.page1, pages.page2, pages.page3 }.Select(p => p.activeSelf));

            // A mouse press plays the click clip exactly once. M turns motion blur off on the main
            // camera, N turns it back on, and Quit asks the engine to quit.
            Press(KeyCode.Mouse0);
            Assert.Equal("click", Find<AudioSource>("MenuClicker").played.Single().name);
            Press(KeyCode.M);
            Assert.False(Find<MotionBlur>("Main Camera").enabled);
            Press(KeyCode.N);
            Assert.True(Find<MotionBlur>("Main Camera").enabled);
            Click("Quit/Click");
            Assert.True(Engine.QuitRequested);
            NoExceptions();
        }

        [Fact]
        public void ChangeResolution_StaysWithinItsFourSizes()
        {
            Title();
            // Four down presses reach the lowest size, 1280x720 windowed. One up gives 1366x768,
            // and three more ups from there end at 1920x1080, the largest size.
            for (int i = 0; i < 4; i++) Click("ResolutionDown");
            Click("ResolutionApply");
            Assert.Equal((1280, 720, false), (Screen.width, Screen.height, Screen.fullScreen));
            Click("ResolutionUp");
            Click("ResolutionApply");
            Assert.Equal("1366x768", Find<Text>("Resolution").text);
            for (int i = 0; i < 3; i++) Click("ResolutionUp");
            Click("ResolutionApply");
            Assert.Equal((1920, 1080), (Screen.width, Screen.height));
        }

        [Fact]
        public void SettingsControl_TitleCopyTakesOver_KeepingQuality()
        {
            Title();
            SettingsControl first = SettingsControl.settings;
            // Quality is changed on the first copy. Reloading the title must replace the instance
            // yet carry the value over, and point Qualitycount at the new scene's text.
            first.Quality = 1;
            Title();
            Assert.NotSame(first, SettingsControl.settings);
            Assert.Equal(1, SettingsControl.settings.Quality);
            Assert.Same(Find<Text>("Quality"), SettingsControl.settings.Qualitycount);
        }

        [Fact]
        public void PostProcessSettings_ProfileByQuality_UnderwaterAndBack()
        {
            Title();
            // Added by the test after the title loaded, with four named blank profiles.
            GameObject volume = Obj("PostProcess");
            PostProcessVolume v = volume.Add<PostProcessVolume>();
            PostProcessSettings pp = volume.Add<PostProcessSettings>(p =>
            {
                p.post1 = Blank<PostProcessProfile>("high");
                p.post2 = Blank<PostProcessProfile>("medium");
                p.post3 = Blank<PostProcessProfile>("low");
                p.Underwater = Blank<PostProcessProfile>("underwater");
            });
            // After 9.5 s the settings already refer to this component but no profile is set; one
            // more second applies post1, the high profile.
            Engine.Run(9.5f);
            Assert.Same(pp, SettingsControl.settings.ppsettings);
            Assert.Null(v.profile);
            Engine.Run(1f);
            Assert.Same(pp.post1, v.profile);

            // With Quality at 1, leaving the water sets post3, the low profile, rather than the
            // profile in use before going under.
            SettingsControl.settings.Quality = 1;
            pp.Qualitychange();
            pp.underwateron();
            Assert.Same(pp.Underwater, v.profile);
            pp.underwateroff();
            Assert.Same(pp.post3, v.profile);
            NoExceptions();
        }
    }
}
