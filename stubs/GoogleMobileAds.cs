// Stand-in for the Google Mobile Ads SDK: no ads are fetched or drawn. A request is filled at
// once and each ad only records that it was shown, so that the host can tell what the player
// would see; showing an ad raises its events as the SDK does.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        /// <summary>Set only by a test: requests made while it is true stay unfilled.</summary>
        public static bool unfilled;

        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class Reward : EventArgs
    {
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Bottom
    }

    public class BannerView
    {
        /// <summary>The ad unit of the banner on screen, or null.</summary>
        public static string shown;
        readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { shown = adUnitId; }
    }

    /// <summary>One full-screen ad: it can be shown once, and closes straight after.</summary>
    public class InterstitialAd
    {
        /// <summary>How often a full-screen ad was shown.</summary>
        public static int timesShown;
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request) { loaded = !AdRequest.unfilled; }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (loaded)
            {
                timesShown++;
                loaded = false;
                if (OnAdClosed != null)
                {
                    OnAdClosed(this, EventArgs.Empty);
                }
            }
        }
    }

    /// <summary>The one video object of the app; a loaded video, once shown, rewards the player and closes.</summary>
    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();
        bool loaded;

        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        RewardBasedVideoAd() { }

        public void LoadAd(AdRequest request, string adUnitId) { loaded = !AdRequest.unfilled; }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (loaded)
            {
                loaded = false;
                if (OnAdRewarded != null)
                {
                    OnAdRewarded(this, new Reward());
                }
                if (OnAdClosed != null)
                {
                    OnAdClosed(this, EventArgs.Empty);
                }
            }
        }
    }
}
