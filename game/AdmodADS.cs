using System;
using UnityEngine;
using GoogleMobileAds.Api;

/// <summary>
/// Shows the banner, the full-screen ad and the rewarded video. The video and the full-screen ad
/// are requested in Awake, so Uimanager.Start finds the video and attaches its reward handler,
/// and each is requested again when a shown one closes.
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
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdClosed += HandleVideoClosed;
        RequestVideo();
        RequestFullBaner();
    }

    private void OnDestroy()
    {
        rewardBasedVideo.OnAdClosed -= HandleVideoClosed;
    }

    private void RequestVideo()
    {
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), idVideo);
    }

    private void RequestFullBaner()
    {
        interstitial = new InterstitialAd(idFullBanner);
        interstitial.OnAdClosed += HandleFullBanerClosed;
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    private void HandleVideoClosed(object sender, EventArgs e)
    {
        RequestVideo();
    }

    private void HandleFullBanerClosed(object sender, EventArgs e)
    {
        RequestFullBaner();
    }

    public void ShowBaner()
    {
        new BannerView(idBanner, AdSize.Banner, AdPosition.Bottom).LoadAd(new AdRequest.Builder().Build());
    }

    public void ShowFullBaner()
    {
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
