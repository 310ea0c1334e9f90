// The scenes, built in code as the scene files would hold them, and their registration under names and build indexes.
using UnityEngine;
using UnityEngine.UI;
using static Host.Kit;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Product IDs handed to GSSInAppPurchases in the main menu, the remove-ads product first.
        /// </summary>
        public const string RemoveAdsSku = "remove_ads", UnlockAllSku = "unlock_all_levels";

        /// <summary>
        /// Program's default Load(0) opens the menu, and RobotSelectionHandler's LoadSceneAsync(1)
        /// opens gameplay, so the indexes 0 and 1 must stay on these scenes. The other gameplay
        /// names reuse Level1, passing null or a variant name.
        /// </summary>
        public static void Register()
        {
            Loop.Register(GameConstants.Menu, 0, MainMenu);
            Loop.Register(GameConstants.GamePlay, 1, () => Level1(null));
            // The routing scene holds only a GameStateHandler, whose Start loads the scene named
            // by GameConstants.current_State.
            Loop.Register(GameConstants.StatHandler, 2, () => Add<GameStateHandler>(Obj("GameStateHandler")));
            Loop.Register("GamePlayBackUp 2", -1, () => Level1(null));
            Loop.Register("TruckLevel", -1, () => Level1("Truck"));
            Loop.Register("SubmarineLevel", -1, () => Level1("Submarine"));
            Loop.Register("Samples", -1, Samples);
        }

        /// <summary>The sound manager, kept across loads by its first instance: music and effect sources with named clips; the music and the minigun loop.</summary>
        static SoundManager SoundManagerObject()
        {
            GameObject go = Obj("SoundManager");
            var sounds = Add<SoundManager>(go);
            Fill(sounds, go);
            // These two are built on first use.
            Object.Destroy(sounds.warningBeep.gameObject);
            Object.Destroy(sounds.robotDeath.gameObject);
            // Unity defers Destroy to the end of the frame, so the fields are cleared at once
            // rather than left pointing at objects about to go.
            sounds.warningBeep = sounds.robotDeath = null;
            // The minigun loops with the music because FirePressed keeps it on for as long as fire
            // is held.
            foreach (AudioSource music in new[] { sounds.MainMenuMusic, sounds.SSMusic, sounds.gp, sounds.mm, sounds.ss, sounds.miniGunFireSound })
                music.loop = true;
            sounds._warning.length = 0.5f;
            return sounds;
        }

        static void MainMenu()
        {
            SoundManager sounds = SoundManagerObject();
            GameObject canvas = Obj("MenuCanvas");
            var menu = Add<Menus_Script_Handler>(canvas);
            menu.soundManager = sounds;
            menu.gssInApp = Add<GSSInAppPurchases>(canvas, g => g.SKUS = new[]
            {
                new GSSInAppPurchases.Product { ID = RemoveAdsSku }, new GSSInAppPurchases.Product { ID = UnlockAllSku }
            });
            menu.arrow_up = new Sprite("arrow_up");
            menu.arrow_down = new Sprite("arrow_down");

            GameObject main = menu.main_menu_screen = Obj("MainMenuScreen", canvas);
            menu.PlayButton = Button("PlayButton", main, menu);
            menu.arrows = Button("MoreArrow", main, menu);
            // The arrow starts as arrow_up, matching the More panel that is created hidden just
            // below.
            Add<Image>(menu.arrows, i => i.sprite = menu.arrow_up);
            menu.panel = Obj("MorePanel", main, false);
            foreach (string name in new[] { "Facebook", "Youtube", "PrivacyPolicy", "Twitter", "RateUs", "MoreApps" })
                Button(name + "Button", menu.panel, menu);
            foreach (string name in new[] { "Settings", "AboutUs", "Exit" }) Button(name + "Button", main, menu);
            menu.restore = Button("RestoreButton", main, menu);
            menu.RemoveAdsButton = Button("RemoveAdsButton", main, menu);
            menu.unlockAllButton = Button("UnlockAllButton", main, menu);
            menu.inAppSheet = Obj("InAppSheet", main, false);

            menu.SettingsDialogue = Obj("SettingsDialogue", canvas, false);
            menu.musicSlider = Add<Slider>(Button("MusicSlider", menu.SettingsDialogue, menu));
            menu.soundSlider = Add<Slider>(Button("SoundSlider", menu.SettingsDialogue, menu));
            // Value changes on these two sliders are routed to menu methods by name through this
            // table keyed by the slider objects.
            Commands.OnValueChanged[menu.musicSlider.gameObject] = "MusicSliderValueChanged";
            Commands.OnValueChanged[menu.soundSlider.gameObject] = "SoundSliderValueChanged";
            Button("SettingsCross", menu.SettingsDialogue, menu);
            menu.AboutUsDialogue = Obj("AboutUsDialogue", canvas, false);
            Button("AboutCross", menu.AboutUsDialogue, menu);

            menu.level_selection = Obj("LevelSelection", canvas, false);
            // The array gets one entry per level, and the names count from 1, like unlockLevel.
            // Index 0 becomes LevelButton1, and the last index becomes LevelButton followed by
            // TotalLevels.
            menu.level = new GameObject[GameConstants.TotalLevels];
            for (int i = 0; i < menu.level.Length; i++)
                menu.level[i] = Button("LevelButton" + (i + 1), menu.level_selection, menu);
            // Every level button starts locked here, whatever progress PlayerPrefs holds.
            foreach (GameObject button in menu.level) button.GetComponent<Button>().interactable = false;
            Button("BackButton", menu.level_selection, menu);
            Fill(menu, canvas);
        }

        static void Samples()
        {
            Add<MoveSample>(Obj("MoveSample"));
            // RotateSample stands 4 units along x from the other two samples, which sit at the
            // default position.
            Add<RotateSample>(Obj("RotateSample", null, new Vector3(4, 0, 0)));
            Add<SampleInfo>(Obj("SampleInfo"));
        }
    }
}
