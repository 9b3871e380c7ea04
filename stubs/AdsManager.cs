// Stand-in for the ad networks (banners, interstitials, native ads and rewarded videos): each call
// is printed. A rewarded video, when one is loaded, is watched to the end and credited.
using System;
using UnityEngine;

public class AdsManager
{
    public static readonly AdsManager Instance = new AdsManager();

    // A rewarded video is loaded unless ADS_NO_FILL is set; a test may set this itself.
    public static bool videoLoaded = Environment.GetEnvironmentVariable("ADS_NO_FILL") == null;

    static void Show(string ad) => Debug.Log("[ads] " + ad);

    public void PauseAD() => Show("PauseAD");
    public void LevelCompleteAD() => Show("LevelCompleteAD");
    public void LevelFailAd() => Show("LevelFailAd");
    public void QuitAD() => Show("QuitAD");
    public void ShowInterstitail() => Show("ShowInterstitail");
    public void showBanner() => Show("showBanner");
    public void hideBanner() => Show("hideBanner");
    public void showNativeAds(string size) => Show("showNativeAds " + size);
    public void hideLargeNativeAd() => Show("hideLargeNativeAd");

    // Credited as the scripts read it: "GetReward" saved as "true". With no video loaded, the open
    // screen is told.
    public void ShowUnityRewardAndAppLovinReward()
    {
        if (videoLoaded)
        {
            Show("rewarded video watched to the end");
            PlayerPrefs.SetString("GetReward", "true");
            PlayerPrefs.Save();
        }
        else
        {
            Show("no rewarded video loaded");
            if (MainMenu.Instance != null)
                MainMenu.Instance.rewardFail();
            else
                GamePlayDesign.Instance.rewardFail();
        }
    }
}
