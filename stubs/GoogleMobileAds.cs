// Stand-in for the Google Mobile Ads SDK: no ads are fetched or drawn. Each ad only records
// that it was loaded and shown, so that the host can tell what the player would see.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }

    public class Reward : EventArgs
    {
    }

    public class BannerView
    {
        /// <summary>The ad unit of the banner on screen, or null.</summary>
        public static string shown;
        readonly string adUnitId;

        public BannerView(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { shown = adUnitId; }
    }

    public class InterstitialAd
    {
        /// <summary>How often a full-screen ad was shown.</summary>
        public static int timesShown;
        bool loaded;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (loaded)
            {
                timesShown++;
                loaded = false;
            }
        }
    }

    /// <summary>A video counts as loaded once it is requested; showing it rewards the player once.</summary>
    public class RewardBasedVideoAd
    {
        string adUnitId;

        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId) { this.adUnitId = adUnitId; }
        public bool IsLoaded() { return adUnitId != null; }

        public void Show()
        {
            if (IsLoaded())
            {
                adUnitId = null;
                if (OnAdRewarded != null)
                {
                    OnAdRewarded(this, new Reward());
                }
            }
        }
    }
}
