// Stand-in for the ConsoliAds advertising SDK: each call prints what it would show; after removeAds no ad is shown.
using UnityEngine;

namespace ConsoliDLL
{
    internal class Placeholder { }
}

public class ConsoliAds
{
    public static readonly ConsoliAds Instance = new ConsoliAds();
    public string productName = "Game";

    public void LogScreen(string screenName) => Debug.Log("[ads] screen " + screenName);
}

public static class ConsoliGSSUtills
{
    internal static bool AdsRemoved => PlayerPrefs.GetInt("removeAds", 0) == 1;

    static void Show(string what) => Debug.Log(AdsRemoved ? $"[ads] {what} not shown: ads removed" : $"[ads] {what} shown");

    public static void showBanner() => Show("banner");
    public static void hideBanner() => Debug.Log("[ads] banner hidden");
    public static void showAd(int scene) => Show($"ad {scene}");
    public static void showExitAd() => Show("exit ad");
    public static void logScreen(string screenName) => ConsoliAds.Instance.LogScreen(screenName);

    public static void removeAds()
    {
        PlayerPrefs.SetInt("removeAds", 1);
        PlayerPrefs.Save();
        Debug.Log("[ads] ads removed");
    }
}

public static class ConsoliPELDERIXUtills
{
    public static void removeAds() => ConsoliGSSUtills.removeAds();
}
