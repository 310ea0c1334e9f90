/*
 * Drives each menu job end to end through the Level1 and Main_Menu scenes and the GameStateHandler
 * routing scene. It covers startup, routing flags, main-menu buttons, level and robot selection,
 * paid and unpaid purchases, settings sliders, the links panel, Escape and sound volumes.
 * Assertions read scene state through Active, Find and Get. They read side effects from Loop.Log
 * lines tagged [ads], [audio], [url] and [scene]. A purchase click logs ": not paid" and changes
 * nothing unless InAppStore.PayNextPurchase was called before it, so the unpaid and paid paths
 * have separate tests.
 */
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu jobs, one test each, through the scenes as the host joins them.</summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Counts matching log lines, so repeated events such as ads or scene loads can be checked for
    /// an exact number, not just presence. The log is not cleared by Load, so counts run across
    /// scene loads within a test.
    /// </summary>
    static int Count(string text) => Loop.Log.Count(l => l.Contains(text));

    /// <summary>
    /// Reports whether the child at an index of a level card is active. On a fresh save Card1 shows
    /// children 0 and 1 as locked, while Card0 shows none of 0 to 2.
    /// </summary>
    static bool Shown(string card, int child) => Find(card).transform.GetChild(child).gameObject.activeSelf;

    /// <summary>
    /// Button and store item id pairs for the three store items, shared by the unpaid and paid
    /// store tests.
    /// </summary>
    static readonly (string button, string item)[] StoreItems =
        { ("DoubleTimeButton", "double_time"), ("DoubleStaminaButton", "double_stamina"), ("DoubleHealthButton", "double_health") };

    [Fact]
    public void FreshStartShowsTheMainMenuAndTheBannerFiveSecondsLater()
    {
        Load("Level1");
        Assert.True(Active("MainMenu"));
        Assert.False(Active("GameplayUI"));
        Assert.True(SoundManager.instance.mm.isPlaying);
        // The banner must be absent at 4.9 seconds and present by 5.1, which pins its delay to
        // five seconds after a fresh start.
        Wait(4.9f);
        Assert.False(Printed("[ads] banner shown"));
        Wait(0.2f);
        Assert.True(Printed("[ads] banner shown"));
    }

    [Theory]
    [InlineData(1, true, false)]
    [InlineData(3, false, false)]
    [InlineData(5, false, true)]
    public void PlayLevelStartsTheLevelInItsForm(int level, bool jet, bool controlsAtOnce)
    {
        StartLevel(level, false);
        Wait(0.1f);
        Assert.False(Active("MainMenu"));
        Assert.True(Active("GameplayUI"));
        Assert.Equal(jet, Active("Jet"));
        Assert.Equal(!jet, Active("Robot"));
        Assert.Equal(controlsAtOnce, Active("RobotControls"));
        // PlayLevel is consumed once the level has started.
        Assert.False(GameConstants.PlayLevel);
    }

    [Fact]
    public void TakeToSsOpensLevelSelectionWithItsMusicAndClearsTheFlags()
    {
        // With all three routing flags set, TakeToSs wins over PlayLevel and takeToMm, and routing
        // clears all three.
        GameConstants.TakeToSs = GameConstants.PlayLevel = GameConstants.takeToMm = true;
        Load("Level1");
        Assert.True(Active("LevelSelection"));
        Assert.False(Active("MainMenu") || Active("GameplayUI"));
        Assert.True(SoundManager.instance.ss.isPlaying);
        Assert.False(GameConstants.TakeToSs || GameConstants.PlayLevel || GameConstants.takeToMm);
    }

    [Fact]
    public void MainMenuButtonsOpenTheirScreens()
    {
        Load("Level1");
        Click("AboutUsButton", "AboutUsClicked");
        Click("SettingsButton", "SettingsClicked");
        Click("StoreButton", "StoreClicked");
        Assert.True(Active("AboutUsDialogue") && Active("SettingsDialogue") && Active("Store"));
        // The close buttons hide their dialogues through a SetActive(false) call rather than a
        // named handler.
        Click("AboutUsCloseButton", "SetActive", "false");
        Click("SettingsCloseButton", "SetActive", "false");
        Assert.False(Active("AboutUsDialogue") || Active("SettingsDialogue"));
        Click("MoreGamesButton", "MoreGamesClicked");
        Assert.True(Printed("[url] https://play.google.com/store/apps/developer"));
        Click("ExitButton", "ExitButtonClicked");
        Assert.True(Printed("[ads] exit ad shown"));

        // Clearing the log keeps lines from the earlier clicks out of the play-button sound check.
        Loop.Log.Clear();
        Click("PlayButton", "PlayButtonClicked");
        // 0.80 is the default sound volume, the same 0.8 checked in
        // SoundVolumesDefaultAndApplyWhenASoundStarts.
        Assert.True(Printed("[audio] play buttonClickSound volume 0.80"));
        Assert.False(SoundManager.instance.mm.isPlaying);
        Assert.True(SoundManager.instance.ss.isPlaying);
        Assert.True(Active("LevelSelection"));
        Assert.False(Active("MainMenu"));
    }

    [Fact]
    public void LevelSelectionOpensOnlyUnlockedCards()
    {
        Load("Level1");
        Click("PlayButton", "PlayButtonClicked");
        // On a fresh save Card0 (level 1) is open, while Card1 shows its lock children.
        Assert.False(Shown("Card0", 0) || Shown("Card0", 1) || Shown("Card0", 2));
        Assert.True(Shown("Card1", 0) && Shown("Card1", 1));

        // Clicking the locked Card1 leaves level selection open and does not reach robot
        // selection.
        Click("Card1", "LevelCardClicked", "1");
        Assert.True(Active("LevelSelection"));
        Assert.False(Active("RobotSelection"));

        // ContractsButton hides the SimpleLevels page, and the simple-levels button must bring it
        // back before Card0 can be clicked.
        Click("ContractsButton", "ContractsButtonUp");
        Assert.False(Active("SimpleLevels"));
        Click("SimpleLevelsButton", "BackToSimpleLevelsPressed");
        Assert.True(Active("SimpleLevels"));

        Click("Card0", "LevelCardClicked", "0");
        Assert.True(Active("RobotSelection"));
        Assert.False(Active("LevelSelection"));
        Assert.Equal(0, GameConstants.currentLevel);
        // currentLevel holds the zero-based card index and Selected_level holds one more, so card
        // 0 stores 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Selected_level"));
    }

    [Fact]
    public void WatchVideoLevelOpensRobotSelectionForThatLevel()
    {
        Load("Level1");
        Click("PlayButton", "PlayButtonClicked");
        // The flow takes two steps. watchVideoToPlay records level 5, then startWatchVideoLevel
        // opens robot selection, giving currentLevel 5 and Selected_level 6.
        Click("WatchVideoButton", "watchVideoToPlay", "5");
        Click("WatchVideoButton", "startWatchVideoLevel");
        Assert.True(Active("RobotSelection"));
        Assert.True(GameConstants.isWatchVideoLevel);
        Assert.Equal(5, GameConstants.currentLevel);
        Assert.Equal(6, PlayerPrefs.GetInt("Selected_level"));
    }

    [Fact]
    public void LevelSelectionBackLoadsBuildSceneOne()
    {
        Load("Level1");
        Click("PlayButton", "PlayButtonClicked");
        Click("LevelSelectionBackButton", "backButtonPressed");
        Wait(0.1f);
        // Two Level1 lines in the log show that the back button reloaded the scene rather than
        // just swapping panels.
        Assert.Equal(2, Count("[scene] Level1"));
        Assert.True(Active("MainMenu"));
    }

    [Fact]
    public void ChosenRobotPlaysTheChosenLevel()
    {
        // With LevelsUnlocked at 5, Card5 counts as open.
        PlayerPrefs.SetInt(MyPlayerPrefs.LevelsUnlocked, 5);
        Load("Level1");
        Click("PlayButton", "PlayButtonClicked");
        Click("Card5", "LevelCardClicked", "5");
        Click("Robot2", "RobotSelected", "2");
        Click("RobotPlayButton", "PlayClicked");
        Wait(0.1f);
        Assert.True(Active("GameplayUI") && Active("Robot"));
        // Scenes.Levels is indexed by the zero-based level, so card 5's objective text must
        // appear.
        Assert.Equal(Scenes.Levels[5].objective, Get<Text>("ObjectiveText").text);
        // Robot 2 puts its hat and body textures on the robot renderer in that material order.
        Assert.Equal(new[] { "robot2_hat", "robot2_body" }, Get<Renderer>("Robot").sharedMaterials.Select(m => m.mainTexture.name));
    }

    [Fact]
    public void UnpaidPurchasesChangeNothing()
    {
        Load("Level1");
        Click("RemoveAdsButton", "InAppClicked", "remove_ads");
        Click("StoreButton", "StoreClicked");
        foreach (var (button, item) in StoreItems) Click(button, "InAppClicked", item);
        Click("PlayButton", "PlayButtonClicked");
        Click("UnlockAllLevelsButton", "unloackAllButtonClicked");
        // Five clicks so far have each logged ": not paid": remove ads, the three store items and
        // unlock all levels.
        Assert.Equal(5, Count(": not paid"));
        Assert.True(Active("UnlockAllLevelsButton") && Active("DoubleTimeButton") && Active("DoubleStaminaButton") && Active("DoubleHealthButton"));
        // RemoveAdsButton is checked by its own active flag because the Play click hid the main
        // menu that holds it.
        Assert.True(Find("RemoveAdsButton").activeSelf);
        Assert.True(Shown("Card1", 0));

        Load("Main_Menu");
        Click("RemoveAdsButton", "RemoveAdsButtonPressed");
        Click("UnlockAllButton", "unlockAllButtonPressed");
        // Two more unpaid clicks in Main_Menu bring the running count to seven. Only the four
        // listed keys exist afterwards, so no purchase wrote a key.
        Assert.Equal(7, Count(": not paid"));
        Assert.True(Active("RemoveAdsButton") && Active("UnlockAllButton"));
        Assert.Equal(new[] { "flyingTutorialStatus", "isUnlocked", "RateIt", "RateUs" }, PlayerPrefs.All.Select(kv => kv.Key));
    }

    [Fact]
    public void PaidRemoveAdsHidesTheButtonAndStopsAds()
    {
        Load("Level1");
        // Paying the next purchase makes this remove-ads click succeed. 5.1 seconds later the
        // banner is refused with the ads-removed message instead of shown.
        InAppStore.PayNextPurchase();
        Click("RemoveAdsButton", "InAppClicked", "remove_ads");
        Assert.False(Active("RemoveAdsButton"));
        Wait(5.1f);
        Assert.True(Printed("[ads] banner not shown: ads removed"));
        Assert.False(Printed("[ads] banner shown"));
    }

    [Fact]
    public void PaidUnlockAllOpensEveryCard()
    {
        Load("Level1");
        Click("PlayButton", "PlayButtonClicked");
        InAppStore.PayNextPurchase();
        Click("UnlockAllLevelsButton", "unloackAllButtonClicked");
        Assert.False(Active("UnlockAllLevelsButton"));
        // After the paid unlock, the last card Card15 has both lock children hidden and opens
        // robot selection.
        Assert.False(Shown("Card15", 1) || Shown("Card15", 2));
        Click("Card15", "LevelCardClicked", "15");
        Assert.True(Active("RobotSelection"));
    }

    [Fact]
    public void PaidStoreItemsAreSavedAndStayHidden()
    {
        Load("Level1");
        Click("StoreButton", "StoreClicked");
        foreach (var (button, item) in StoreItems)
        {
            // PayNextPurchase is called before every click, since it only pays for the next
            // purchase.
            InAppStore.PayNextPurchase();
            Click(button, "InAppClicked", item);
        }
        Assert.False(Active("DoubleTimeButton") || Active("DoubleStaminaButton") || Active("DoubleHealthButton"));
        Assert.False(Find("FailDoubleTimeButton").activeSelf || Find("FailDoubleHealthButton").activeSelf);
        // The three saved keys must add up to 3, one for each bought item.
        Assert.Equal(3, new[] { "doubleTime", "doubleStamina", "doubleHealth" }.Sum(k => PlayerPrefs.GetInt(k)));

        Click("StoreBackButton", "BackButtonClicked");
        Wait(0.1f);
        // The store back button loads "GamePlayBackUp 2". There the store still offers remove ads
        // but keeps the bought items hidden.
        Assert.Equal("GamePlayBackUp 2", Loop.ActiveScene);
        Click("StoreButton", "StoreClicked");
        Assert.True(Active("StoreRemoveAdsButton"));
        Assert.False(Active("DoubleTimeButton") || Active("DoubleStaminaButton") || Active("DoubleHealthButton"));
    }

    [Fact]
    public void PaidMainMenuPurchasesHideTheirButtons()
    {
        Load("Main_Menu");
        InAppStore.PayNextPurchase();
        Click("RemoveAdsButton", "RemoveAdsButtonPressed");
        InAppStore.PayNextPurchase();
        Click("UnlockAllButton", "unlockAllButtonPressed");
        Assert.False(Active("RemoveAdsButton") || Active("UnlockAllButton"));
        Assert.True(Printed("[ads] ads removed"));
        // The paid unlock makes all sixteen level buttons interactable.
        Assert.All(Enumerable.Range(1, 16), i => Assert.True(Get<Button>("LevelButton" + i).interactable));

        Load("Main_Menu");
        Assert.False(Active("RemoveAdsButton") || Active("UnlockAllButton"));
        // After Main_Menu is reloaded, both buttons stay hidden and the banner is refused, so the
        // purchases persist across loads.
        Assert.True(Printed("[ads] banner not shown: ads removed"));
    }

    [Fact]
    public void MainMenuStartsWithBannerMusicAndSavedVolumes()
    {
        // A saved music value of 0.3 drives the menu music and the music slider, while the sound
        // slider shows the default 0.8.
        PlayerPrefs.SetFloat(MyPlayerPrefs.musicValue, 0.3f);
        Load("Main_Menu");
        Assert.True(Printed("[ads] banner shown"));
        Assert.True(Printed("[audio] play MainMenuMusic volume 0.30"));
        Assert.Equal(0.3f, Get<Slider>("MusicSlider").value);
        Assert.Equal(0.8f, Get<Slider>("SoundSlider").value);

        Click("SettingsButton", "SettingsPressed");
        // Slider moves are saved at once to fxValue and musicValue, and the next button click
        // plays at the new 0.50.
        Commands.Slide("SoundSlider", 0.5f);
        Commands.Slide("MusicSlider", 0.4f);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat(MyPlayerPrefs.fxValue, 0));
        Assert.Equal(0.4f, PlayerPrefs.GetFloat(MyPlayerPrefs.musicValue, 0));
        Click("SettingsCross", "crossBtn");
        Assert.True(Printed("[audio] play buttonClickSound volume 0.50"));
        Assert.False(Active("SettingsDialogue"));
        Click("AboutUsButton", "AboutUsPressed");
        Assert.True(Active("AboutUsDialogue"));
        Click("AboutCross", "crossBtn");
        Assert.False(Active("AboutUsDialogue"));
    }

    [Fact]
    public void MoreArrowTogglesThePanelWhoseButtonsOpenLinks()
    {
        Load("Main_Menu");
        Click("MoreArrow", "movement_of_other_Buttons");
        Assert.True(Active("MorePanel"));
        // The arrow sprite turns to arrow_down when the panel opens and back to arrow_up when it
        // closes.
        Assert.Equal("arrow_down", Get<Image>("MoreArrow").sprite.name);
        foreach (var (button, method) in new[] { ("FacebookButton", "fbBtn"), ("YoutubeButton", "youtubeBtn"), ("PrivacyPolicyButton", "privacypolicyBtn"),
                                                ("TwitterButton", "TwitterBtn"), ("RateUsButton", "rateUSButton"), ("MoreAppsButton", "moreAppsButton") })
            Click(button, method);
        // The six link buttons must log six distinct URLs.
        Assert.Equal(6, Loop.Log.Where(l => l.StartsWith("[url] ")).Distinct().Count());
        Click("MoreArrow", "movement_of_other_Buttons");
        Assert.False(Active("MorePanel"));
        Assert.Equal("arrow_up", Get<Image>("MoreArrow").sprite.name);
    }

    [Fact]
    public void EscapeAsksForTheExitAdOnTheMenuAndGoesBackFromLevelSelection()
    {
        Load("Main_Menu");
        // Escape is read on a loop step. On the main menu it asks for the exit ad.
        Loop.PressKey(KeyCode.Escape);
        Loop.Step();
        Assert.True(Printed("[ads] exit ad shown"));
        Click("PlayButton", "playButton");
        Loop.PressKey(KeyCode.Escape);
        Loop.Step();
        Assert.True(Active("MainMenuScreen"));
        Assert.False(Active("LevelSelection"));
        // Escape in level selection goes back to the main menu screen, and the exit-ad count stays
        // at one.
        Assert.Equal(1, Count("[ads] exit ad shown"));
    }

    [Fact]
    public void LevelButtonPlaysThatLevelThroughTheRoutingScene()
    {
        // With unlockLevel at 3, exactly three of the sixteen level buttons are interactable,
        // LevelButton3 among them.
        PlayerPrefs.SetInt("unlockLevel", 3);
        Load("Main_Menu");
        Click("PlayButton", "playButton");
        Assert.True(Active("LevelSelection"));
        Assert.Equal(3, Enumerable.Range(1, 16).Count(i => Get<Button>("LevelButton" + i).interactable));
        Assert.True(Get<Button>("LevelButton3").interactable);
        Click("LevelButton3", "PlayLevel", "3");
        // PlayLevel goes through GameStateHandler first, which loads Level1 a step later. Level 3
        // is index 2 in Scenes.Levels and starts as the jet.
        Assert.Equal("GameStateHandler", Loop.ActiveScene);
        Wait(0.1f);
        Assert.Equal("Level1", Loop.ActiveScene);
        Assert.True(Active("GameplayUI") && Active("Jet"));
        Assert.Equal(Scenes.Levels[2].objective, Get<Text>("ObjectiveText").text);
    }

    [Fact]
    public void ComingBackFromALevelOpensLevelSelectionAndTheMenuShowsOneAd()
    {
        // "Coming_From_GP" set to "Yes" opens level selection directly without the menu music. The
        // key is then deleted, so later loads behave normally.
        PlayerPrefs.SetString("Coming_From_GP", "Yes");
        Load("Main_Menu");
        Assert.True(Active("LevelSelection"));
        Assert.False(SoundManager.instance.MainMenuMusic.isPlaying);
        Assert.False(PlayerPrefs.HasKey("Coming_From_GP"));
        Click("BackButton", "backButton");
        Assert.True(Active("MainMenuScreen"));
        Click("PlayButton", "playButton");
        Click("BackButton", "backButton");
        // Two back-button presses to the main menu produce only one "ad 1" line.
        Assert.Equal(1, Count("[ads] ad 1 shown"));
    }

    [Fact]
    public void SoundVolumesDefaultAndApplyWhenASoundStarts()
    {
        Load("Level1");
        // The defaults are music 0.6 and sound 0.8.
        Assert.Equal((0.6f, 0.8f), (SoundManager.instance.musicValue, SoundManager.instance.soundValue));
        Click("SettingsButton", "SettingsClicked");
        // Volume changes take effect when a sound next starts. The click plays at 0.25 and the
        // level-selection music at 0.45, and the sound value is saved.
        SoundManager.instance.soundValueChanged(0.25f);
        Click("SoundTestButton", "ButtonClicked");
        Assert.True(Printed("[audio] play buttonClickSound volume 0.25"));
        SoundManager.instance.musicValueChanged(0.45f);
        Click("PlayButton", "PlayButtonClicked");
        Assert.True(Printed("[audio] play ss volume 0.45"));
        Assert.Equal(0.25f, PlayerPrefs.GetFloat(MyPlayerPrefs.fxValue, 0));
    }

    [Fact]
    public void RoutingSceneLoadsTheNamedScene()
    {
        // With current_State set to Menu, the routing scene loads Main_Menu.
        GameConstants.current_State = GameConstants.Menu;
        Load("GameStateHandler");
        Wait(0.1f);
        Assert.Equal("Main_Menu", Loop.ActiveScene);
    }
}
