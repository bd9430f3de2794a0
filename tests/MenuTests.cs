/*
 * Presses the gift, video, share, unlock, character and sound buttons by sending command strings
 * through Game.Do, then checks three places: scene objects, the text from Program.Screen and the
 * prefs file read back through Game.Saved. Each test begins with Game.Start, which rewrites the
 * prefs file and relaunches with a fixed seed. Static stub fields such as AdRequest.unfilled and
 * FB.sharedLink outlive a launch, so the tests that change them set or restore them themselves.
 * The gift helpers find panels by child index under the gift object, so reordering those children
 * breaks them.
 */
using System;
using System.IO;
using System.Linq;
using Facebook.Unity;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The buttons of the game's panels, pressed through the example's scene.</summary>
public class MenuTests
{
    /// <summary>Prefs of a game that has started before, so its defaults are not written again.</summary>
    const string Saved = "int MAX_SCORE=0\n";

    /// <summary>
    /// The gift panel counts as open when its animator's openGift bool is set.
    /// </summary>
    static bool GiftOpen { get { return Uimanager.instance.gift.GetComponent<Animator>().GetBool("openGift"); } }
    /// <summary>
    /// Holds the four offer panels; the tests read the timed gift's text under child 0 and the
    /// unlock counter under child 2.
    /// </summary>
    static Transform Offers { get { return Uimanager.instance.gift.transform.GetChild(1); } }
    static GameObject Reward { get { return Uimanager.instance.gift.transform.GetChild(2).gameObject; } }

    static string[] Shown()
    {
        // Names of the active offers among the first four children, in child order; an empty array
        // when none is shown.
        return Enumerable.Range(0, 4).Select(i => Offers.GetChild(i)).Where(t => t.gameObject.activeSelf).Select(t => t.name).ToArray();
    }

    /// <summary>
    /// Assumes a start from zero diamonds, so one payout of 20 reads as 20 on screen and in prefs.
    /// </summary>
    static void AssertTwentyDiamondsRewarded()
    {
        Assert.Contains("Diamonds: 20", Program.Screen());
        Assert.Contains("int DIAMOND=20", Game.Saved);
        Assert.True(Reward.activeSelf);
    }

    /// <summary>Presses the gift button in pairs until the named offer is the one shown.</summary>
    static void Offer(string name)
    {
        // The offer changes between openings, so the close-open-open cycle repeats up to 100
        // times; if the wanted offer never appears, the assertion below fails.
        for (int i = 0; i < 100 && !Shown().SequenceEqual(new[] { name }); i++)
        {
            Game.Do("Uimanager.OnGiftClose", "Uimanager.OnGift", "Uimanager.OnGift");
        }
        Assert.Equal(new[] { name }, Shown());
    }

    [Fact]
    public void EverySecondGiftPressOffersOnePanelAndSkipsTheVideoWhenNoneIsLoaded()
    {
        Game.Start(4);
        Game.Do("Uimanager.OnGift");
        // The first press leaves the panel closed with no offer; the second opens it with exactly
        // one.
        Assert.False(GiftOpen);
        Assert.Empty(Shown());
        Game.Do("Uimanager.OnGift");
        Assert.True(GiftOpen);
        Assert.Single(Shown());

        // Only the relaunch runs with unfilled ad requests, so the game starts with no video
        // loaded. The finally clears the static flag even if the restart throws, so that later
        // tests get filled requests.
        AdRequest.unfilled = true;
        try
        {
            Game.Restart(4);
        }
        finally
        {
            AdRequest.unfilled = false;
        }
        int skipped = 0;
        for (int i = 0; i < 40; i++)
        {
            Game.Do("Uimanager.OnGiftClose", "Uimanager.OnGift", "Uimanager.OnGift");
            // A cycle that leaves the panel closed counts as a skipped video offer; an open panel
            // may show any offer but the video.
            skipped += GiftOpen ? 0 : 1;
            Assert.True(!GiftOpen || Shown()[0] != "VideoGift");
        }
        // The range needs at least one skip and at least one opening in the 40 cycles.
        Assert.InRange(skipped, 1, 39);
    }

    [Theory]
    [InlineData(Saved + "int DIAMOND=37\n", true)]
    [InlineData(Saved + "int DIAMOND=37\nint Ninja=1\nint Robot=1\n", false)]
    public void TheUnlockOfferOpensWithTheSavedDiamondsOnlyWhileACharacterIsLocked(string prefs, bool opens)
    {
        // The second case saves both Ninja and Robot as unlocked, so no character is left locked.
        Game.Start(4, prefs);
        Offer("UnlockGift");
        Assert.Equal(opens, GiftOpen);
        // The counter shows the saved diamonds over the 100 that an unlock costs, and stays empty
        // when the offer does not open.
        Assert.Equal(opens ? "37/100" : "", Offers.GetChild(2).GetChild(1).GetComponent<Text>().text);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheTimedGiftCountsDownThenPaysTwentyAndStartsANewHour(bool lastHourOfTheDay)
    {
        // Saved so the finally can restore it for later tests.
        string zone = Environment.GetEnvironmentVariable("TZ");
        if (lastHourOfTheDay)
        {
            // The game's clock is put in a zone where it reads 23:xx; Etc/GMT-N is N hours ahead of UTC.
            while (DateTime.UtcNow.Minute == 59 && DateTime.UtcNow.Second > 50)
            {
                // Waits out the last seconds of a UTC hour, so the hour read below cannot roll
                // over before the new zone is checked.
                System.Threading.Thread.Sleep(1000);
            }
            // Worked hours: at 10 UTC, (47-10)%24 = 13, giving Etc/GMT-13 and 23:xx local; at 3
            // UTC, 44%24 = 20, which is over 14 and becomes -4, so Etc/GMT+4 reads 23:xx the day
            // before.
            int ahead = (47 - DateTime.UtcNow.Hour) % 24;
            ahead = ahead > 14 ? ahead - 24 : ahead;
            Environment.SetEnvironmentVariable("TZ", "Etc/GMT" + (ahead < 0 ? "+" : "-") + Math.Abs(ahead));
            // DateTime.Now caches the local zone, so the cache is cleared for the new TZ to take
            // effect.
            TimeZoneInfo.ClearCachedData();
            Assert.Equal(23, DateTime.Now.Hour);
        }
        try
        {
            CountDownThenPayTwenty();
        }
        finally
        {
            Environment.SetEnvironmentVariable("TZ", zone);
            TimeZoneInfo.ClearCachedData();
        }
    }

    static void CountDownThenPayTwenty()
    {
        Game.Start(4);
        Offer("TimedGift");
        Text countdown = Offers.GetChild(0).GetChild(1).GetComponent<Text>();
        // A freshly started timer reads just under one hour.
        Assert.Matches(@"^0 : 59 : \d+$", countdown.text);
        Game.Do("Uimanager.GetGift");
        // Claiming before the countdown ends pays nothing and shows no reward.
        Assert.Equal(0, Uimanager.instance.diamond);
        Assert.False(Reward.activeSelf);

        // The gift time saved a year back, as when the prefs file is edited.
        int year = DateTime.Now.Year;
        // Moves the saved gift year back one, so the restarted countdown has already run out; if
        // the saved year is not in the file, Replace changes nothing and the "Get" check fails.
        File.WriteAllText(Game.Prefs, Game.Saved.Replace("int YEAR=" + year, "int YEAR=" + (year - 1)));
        Game.Restart(4);
        Offer("TimedGift");
        // Gives the countdown a moment to refresh its text.
        Game.Do("wait 0.1");
        Assert.Equal("Get", Offers.GetChild(0).GetChild(1).GetComponent<Text>().text);
        Game.Do("Uimanager.GetGift");
        AssertTwentyDiamondsRewarded();
        // The claim saves the current year again, so a new countdown starts.
        Assert.Contains("int YEAR=" + year, Game.Saved);

        Game.Do("Uimanager.GetGift");
        // A second claim right away pays nothing more.
        Assert.Equal(20, Uimanager.instance.diamond);
    }

    [Fact]
    public void EachWatchedVideoGivesTwentyDiamondsOnceAndTheNextIsRequested()
    {
        Game.Start(4);
        Game.Do("Uimanager.ADS");
        AssertTwentyDiamondsRewarded();
        Game.Do("Uimanager.ADS");
        // Each video adds 20 to the saved total.
        Assert.Contains("int DIAMOND=40", Game.Saved);
        // After a replay relaunch, another video still pays.
        Game.Do("Uimanager.OnReplay", "Uimanager.ADS");
        Assert.Contains("int DIAMOND=60", Game.Saved);
    }

    [Fact]
    public void LikeClosesTheGiftAndSharesTheGamesLink()
    {
        Game.Start(4);
        // Cleared first so that the check below can pass only if Like sets the link during this
        // test.
        FB.sharedLink = null;
        Game.Do("Uimanager.OnGift", "Uimanager.OnGift", "Uimanager.Like");
        Assert.False(GiftOpen);
        Assert.Equal(new Uri(FBAPI.instance.linkShare), FB.sharedLink);
    }

    [Theory]
    [InlineData(120, "Ninja", 20)]
    [InlineData(99, null, 99)]
    public void UnlockingTakesAHundredDiamondsForTheFirstLockedCharacter(int diamonds, string unlocked, int left)
    {
        // Worked cases: 120 diamonds unlock Ninja and leave 20; 99 is below 100, so nothing
        // unlocks and the count stays 99.
        Game.Start(4, Saved + "int DIAMOND=" + diamonds + "\n");
        Game.Do("Uimanager.OpenCharacter true");
        Assert.Contains("int DIAMOND=" + left, Game.Saved);
        Assert.Equal(unlocked != null, Game.Saved.Contains("int Ninja=1"));
        // Robot stays locked in both cases, so only one character unlocks per press.
        Assert.DoesNotContain("int Robot=1", Game.Saved);
        string screen = Program.Screen();
        Assert.Equal(unlocked != null, screen.Contains("characters: Ninja\n"));
        Game.Do("Uimanager.OpenCharacter false");
        // Closing the panel removes the character list from the screen.
        Assert.DoesNotContain("characters:", Program.Screen());
    }

    [Fact]
    public void OnlyAnUnlockedCharacterCanBeSelectedAndTheSwingThenUsesIt()
    {
        Game.Start(4);
        Game.Do("ManagerCharracter.SelectCharacter Ninja");
        // Ninja starts locked, so the selection is refused and Runner stays saved and shown.
        Assert.Contains("string PLAYER=Runner", Game.Saved);
        Assert.Contains("character Runner", Program.Screen());

        // Unlocks straight away; the start has no diamonds, so no payment is involved.
        Game.Do("ManagerCharracter.OpenPlayer Ninja");
        Assert.Contains("int Ninja=1", Game.Saved);
        Game.Do("ManagerCharracter.SelectCharacter Ninja");
        Assert.Contains("string PLAYER=Ninja", Game.Saved);
        Assert.Contains("character Ninja", Program.Screen());
        // The swing takes its animator from Ninja's first child and a Hand transform six levels
        // below Ninja.
        Transform ninja = Player.Instance.transform.FindChild("Ninja");
        Assert.Same(ninja.GetChild(0).GetComponent<Animator>(), Swing.Instance.amin);
        Assert.Equal("Hand", Swing.Instance.hand.name);
        Assert.Same(ninja, Swing.Instance.hand.parent.parent.parent.parent.parent.parent);
        // The selection mark inside Ninja's entry in the character panel turns on.
        Assert.True(Game.Named("CharacterPanel").transform.FindChild("Ninja").GetChild(1).GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void TheSoundToggleFlipsTheSavedSettingAndTheNextStartKeepsIt()
    {
        Game.Start(4);
        Game.Do("SoundManager.SetDataSound");
        // A fresh start saves sound on, so one toggle turns it off and pauses the audio listener.
        Assert.Contains("int SOUND=0", Game.Saved);
        Assert.False(SoundManager.Instance.toggleSound.isOn);
        Assert.True(AudioListener.pause);
        Game.Restart(4);
        // The relaunch reads SOUND=0 from prefs, so sound stays off.
        Assert.Contains("sound off", Program.Screen());
        Assert.True(AudioListener.pause);
        Game.Do("SoundManager.SetDataSound");
        Assert.False(AudioListener.pause);
        Assert.Contains("sound on", Program.Screen());
    }
}
