using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Shows the banner, the full-screen ad and the rewarded video. The video is created and
/// requested in Awake, so Uimanager.Start finds it and attaches its reward handler.
/// </summary>
public class AdmodADS : MonoBehaviour
{
    public static AdmodADS instance;
    public string idBanner;
    public string idFullBanner;
    public string idVideo;
    public RewardBasedVideoAd rewardBasedVideo;
    private InterstitialAd interstitial;

    private void Awake()
    {
        instance = this;
        rewardBasedVideo = new RewardBasedVideoAd();
        rewardBasedVideo.LoadAd(new AdRequest(), idVideo);
    }

    public void ShowBaner()
    {
        new BannerView(idBanner).LoadAd(new AdRequest());
    }

    public void ShowFullBaner()
    {
        interstitial = new InterstitialAd(idFullBanner);
        interstitial.LoadAd(new AdRequest());
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    public void ShowVideo()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }
}
