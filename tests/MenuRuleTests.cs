/*
 * Checks menu rules that only show across several calls or loads: the rate-us dialogue over
 * simulated restarts, takeToMm winning over PlayLevel, unlock checks on level cards and the
 * unlock-all button, purchase callbacks a host click cannot fire, and the SoundManager singleton
 * outliving a scene reload. Restart imitates a relaunch by saving prefs, dropping their in-memory
 * cache and resetting the loop before it loads the scene.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The rules the menu jobs rest on: rate-us cadence, routing order, unlock checks, purchases only through the store, the shared sound manager.</summary>
public class MenuRuleTests : GameTest
{
    /// <summary>Quits and starts the host again: settings saved to the file and read back, the world new.</summary>
    static void Restart(string scene)
    {
        PlayerPrefs.Save();
        // Nulling the private static cache through reflection makes the next PlayerPrefs read come
        // from the saved file, as a real relaunch would.
        typeof(PlayerPrefs).GetField("values", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        Loop.Reset();
        Load(scene);
    }

    [Fact]
    public void RateUsShowsOnEverySecondStartUntilRated()
    {
        var shown = new bool[5];
        for (int start = 0; start < shown.Length; start++)
        {
            // The rated flag is set before the fifth Restart so that Restart saves it; the
            // expected pattern shows the dialogue on the second and fourth starts only.
            if (start == 4) PlayerPrefs.SetInt("RateUs", 1);
            Restart("Level1");
            shown[start] = Active("RateUsDialogue");
        }
        Assert.Equal(new[] { false, true, false, true, false }, shown);
        // After the five starts the test expects the "RateIt" counter to read 6.
        Assert.Equal(6, PlayerPrefs.GetInt("RateIt"));
    }

    [Fact]
    public void TakeToMmOverridesPlayLevelAndLaterMenuVisitsShowTheBannerAtOnce()
    {
        GameConstants.gameJustStarted = true;
        // Setting both flags shows that takeToMm takes precedence. The main menu opens instead of
        // gameplay, the flag is cleared, and the banner is already printed with no wait.
        GameConstants.PlayLevel = GameConstants.takeToMm = true;
        Load("Level1");
        Assert.True(Active("MainMenu"));
        Assert.False(Active("GameplayUI"));
        Assert.False(GameConstants.takeToMm);
        Assert.True(Printed("[ads] banner shown"));
    }

    [Fact]
    public void CardsAboveTotalLevelsAreOpenWithNothingUnlocked()
    {
        Load("Level1");
        Click("PlayButton", "PlayButtonClicked");
        Click("ContractsButton", "ContractsButtonUp");
        // The card argument is 17 and Selected_level is expected to be 18, one above the
        // zero-based index. RobotSelection opens even though no unlock key was set.
        Click("Card17", "LevelCardClicked", "17");
        Assert.True(Active("RobotSelection"));
        Assert.Equal(18, PlayerPrefs.GetInt("Selected_level"));
    }

    [Fact]
    public void UnlockAllButtonHidesOnceEveryLevelIsOpen()
    {
        PlayerPrefs.SetInt("unlockLevel", 16);
        Load("Main_Menu");
        Assert.True(Active("UnlockAllButton"));
        Click("PlayButton", "playButton");
        Assert.False(Find("UnlockAllButton").activeSelf);
    }

    [Fact]
    public void HostClickCannotAnswerForTheStore()
    {
        Load("Main_Menu");
        // The host calls the store's success callback on the canvas directly. The remove-ads key
        // must stay absent and the button visible.
        Click("MenuCanvas", "PurchaseSuccessful", "remove_ads");
        Assert.False(PlayerPrefs.HasKey(MyPlayerPrefs.removeAds));
        Assert.True(Active("RemoveAdsButton"));
    }

    [Fact]
    public void FirstSoundManagerStaysSharedAcrossLoads()
    {
        Load("Level1");
        SoundManager first = SoundManager.instance;
        first.musicValueChanged(0.2f);
        Assert.Equal(0.2f, first.mm.volume);
        // musicValueChanged sets mm's volume, while SSMusic keeps a different value.
        Assert.NotEqual(0.2f, first.SSMusic.volume);
        Click("PlayButton", "PlayButtonClicked");
        Click("LevelSelectionBackButton", "backButtonPressed");
        Wait(0.1f);
        Assert.Same(first, SoundManager.instance);
        Assert.True(first);
        // Two SoundManager objects exist after the round trip. Even so, instance still refers to
        // the first one, which has not been destroyed.
        Assert.Equal(2, Object.FindObjectsOfType(typeof(SoundManager)).Length);
    }
}
