/*
 * Plays rounds through the scene. Commands such as "wait", "tap" and button names go through
 * Game.Do, and Game.WaitUntil advances frames until a condition holds or a time limit passes. Each
 * test fixes the seed in Game.Start, and the expected outcome (perfect landing, diamond reached,
 * death cause) holds for the seed it picks. The checks read shared singletons (Swing, Player,
 * CameraFolow, MapManager, Uimanager), the screen text and the saved prefs. Static counters on
 * stubs, such as InterstitialAd.timesShown and the sound's timesPlayed, are read relative to their
 * value before the test or after a fresh start.
 */
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>Rounds played through the example's scene, as a player plays them.</summary>
public class PlayTests
{
    /// <summary>
    /// Marks the tutorial as seen, so the round does not pause on the HowToPlay screen.
    /// </summary>
    const string Tutored = "int HOW_TO_PLAY=1\n";

    static bool Dies(float seconds)
    {
        // Returns whether the round ended within the limit; the extra 1.1 seconds afterwards are
        // not counted.
        bool died = Game.WaitUntil(seconds, () => !Uimanager.instance.isplay);
        Game.Do("wait 1.1");
        return died;
    }

    [Fact]
    public void FirstStartSavesDefaultsAndShowsTheMainScreen()
    {
        // Cleared so the checks see only what this start sets.
        BannerView.shown = null;
        OneSignal.appId = null;
        Game.Start(1);
        // "int HOUSE=" is checked only as a prefix, because its value is not fixed.
        foreach (string value in new[] { "int MAX_SCORE=0", "int GAME_PLAYED=0", "int DIAMOND=0", "int SOUND=1", "int HOW_TO_PLAY=0",
            "string PLAYER=Runner", "int Runner=1", "int Ninja=0", "int Robot=0", "int HOUSE=" })
        {
            Assert.Contains(value, Game.Saved);
        }
        string screen = Program.Screen();
        Assert.Contains("Best score: 0", screen);
        Assert.Contains("Games played: 0", screen);
        Assert.Contains("Diamonds: 0", screen);
        Assert.Contains("banner", screen);
        Assert.Equal("app-id", OneSignal.appId);
    }

    [Fact]
    public void PlayRunsToTheAnchorLaysRopeAndTheTutorialWaitsForATap()
    {
        Game.Start(16);
        Game.Do("Uimanager.Play");
        CameraFolow camera = CameraFolow.Instance;
        // The sky and city materials must sit at the same index in their lists, and that index's
        // child under posFan is the one turned on, so the theme's pieces match.
        int theme = camera.mes1.IndexOf(camera.mest.material);
        Assert.Equal(theme, camera.mestCity1.IndexOf(camera.mestCity.material));
        Assert.True(camera.posFan.GetChild(theme).gameObject.activeSelf);
        Assert.Contains("ScoreHud: 0", Program.Screen());
        Assert.Contains("panels: HUD", Program.Screen());

        Assert.True(Game.WaitUntil(4, () => !Swing.Instance.isRun));
        // The player stops less than 0.15 short of the anchor's x, or past it.
        Assert.True(Swing.Instance.taget.transform.position.x - Player.Instance.transform.position.x < 0.15f);
        // With no tutorial flag saved, the game pauses at time scale 0 once the rope is laid.
        Assert.True(Game.WaitUntil(4, () => Time.timeScale == 0));
        Assert.True(Swing.Instance.swing.Count > 5);
        Assert.Contains("HowToPlay", Program.Screen());
        // Saved before the tap, so the tutorial does not appear on a later start.
        Assert.Contains("int HOW_TO_PLAY=1", Game.Saved);

        Game.Do("tap");
        // The tap resumes time and launches the flight.
        Assert.Equal(1, Time.timeScale);
        Assert.True(Swing.Instance.fly);
        Assert.DoesNotContain("HowToPlay", Program.Screen());
    }

    [Fact]
    public void ATapNearTheAnchorIsIgnoredAndALaterOneFlies()
    {
        Game.Start(16, Tutored);
        Game.Do("Uimanager.Play");
        Game.WaitUntil(4, () => !Swing.Instance.isRun);
        Game.Do("tap");
        // A tap right after the run stops does not launch; one a second later does, and the hinge
        // joint then holds the player on the rope.
        Assert.False(Swing.Instance.fly);
        Game.Do("wait 1", "tap");
        Assert.True(Swing.Instance.fly);
        Assert.True(Player.Instance.GetComponent<HingeJoint2D>().enabled);
    }

    [Theory]
    [InlineData(16, 2, "Points: Perfect +2")]
    [InlineData(1, 1, "Points: +1")]
    public void ALandingScoresSlidesThePlatformBackAndTheRunGoesOn(int seed, int points, string shown)
    {
        Game.Start(seed);
        Game.Do("Uimanager.Play", "wait 5", "tap");
        Vector3 post = MapManager.instance.postBetween.position;
        // The post, anchor and camera positions before landing serve as references for the slide
        // and for the run moving on.
        float anchor = Swing.Instance.taget.transform.position.x, cameraX = CameraFolow.Instance.transform.position.x;
        Assert.True(Game.WaitUntil(3, () => Uimanager.instance.score > 0));
        Assert.Equal(points, Uimanager.instance.score);
        Assert.Contains(shown, Program.Screen());

        Assert.True(Game.WaitUntil(3, () => CameraFolow.Instance.mocameraWhenSwingFinish));
        // The player ends more than 0.3 behind the post it was measured from.
        Assert.True(Player.Instance.transform.position.x < post.x - 0.3f);
        Assert.True(Swing.Instance.taget.transform.position.x > anchor);
        Assert.True(Game.WaitUntil(3, () => Swing.Instance.isRun));
        Assert.True(CameraFolow.Instance.transform.position.x > cameraX);
        Assert.NotEqual(post, MapManager.instance.postBetween.position);
        Assert.True(Uimanager.instance.isplay);
    }

    [Theory]
    [InlineData("wall")]
    [InlineData("edge")]
    [InlineData("rope")]
    public void EachDeathEndsTheRunWithTheGameOverPanel(string cause)
    {
        // Only the wall case starts untutored; the tutorial pause gives a fixed point where the
        // tap launches the flight into the wall. The other two cases never tap.
        Game.Start(7, cause == "wall" ? "" : Tutored);
        if (cause == "rope")
        {
            // A wide floor on the ground layer, used only for the rope case.
            GameObject floor = Scene.Make("Floor", null, 0, 1.5f);
            floor.layer = Scene.GroundLayer;
            floor.AddComponent<BoxCollider2D>().size = new Vector2(100, 1);
        }
        Game.Do("Uimanager.Play");
        if (cause == "wall")
        {
            Game.Do("wait 5", "tap");
        }
        // Laying rope takes longer, so that case gets 10 seconds.
        Assert.True(Dies(cause == "rope" ? 10 : 5));
        // The rope death happens at 50 segments; the other causes end before that.
        Assert.Equal(cause == "rope", Swing.Instance.swing.Count == 50);
        Assert.Equal(cause != "wall", Player.Instance.transform.position.x < -0.5f);
        // The death sound plays exactly once per death.
        Assert.Equal(1, SoundManager.Instance.die.timesPlayed);
        string screen = Program.Screen();
        Assert.Contains("panels: Menu, PanelPlay", screen);
        Assert.Contains("Score: 0", screen);
        // A score of 0 does not beat the saved best of 0, so no NewBest mark appears.
        Assert.DoesNotContain("NewBest", screen);
        Assert.Contains("int GAME_PLAYED=1", Game.Saved);
    }

    [Fact]
    public void ANewBestIsSavedAndEverySecondDeathShowsAFullScreenAd()
    {
        // timesShown is static and carries over between tests, so only the change is checked.
        int ads = InterstitialAd.timesShown;
        Game.Start(16);
        Game.Do("Uimanager.Play", "wait 5", "tap");
        Assert.True(Dies(20));
        Assert.Contains("int MAX_SCORE=2", Game.Saved);
        Assert.Contains("BestOnLost: Best score: 2", Program.Screen());
        Assert.Contains("NewBest", Program.Screen());
        // The first death shows no full-screen ad; the second adds exactly one.
        Assert.Equal(ads, InterstitialAd.timesShown);

        Game.Do("Uimanager.Play");
        Assert.True(Dies(20));
        Assert.Equal(ads + 1, InterstitialAd.timesShown);
        Assert.Contains("int GAME_PLAYED=2", Game.Saved);
    }

    [Fact]
    public void ReplayResetsTheRoundAndHomeReloadsKeepingWhatWasSaved()
    {
        Game.Start(7, Tutored);
        Game.Do("Uimanager.Play");
        Assert.True(Dies(5));
        Vector3 post = MapManager.instance.postBetween.position;
        Game.Do("Uimanager.Play");
        // Play after a death puts the player back at the start with a single rope segment and a
        // moved post.
        Assert.True(Player.Instance.transform.position.x < 0.1f);
        Assert.Equal(2.08f, Player.Instance.transform.position.y, 3);
        Assert.Single(Swing.Instance.swing);
        Assert.NotEqual(post, MapManager.instance.postBetween.position);
        Assert.True(Uimanager.instance.isplay);

        Uimanager before = Uimanager.instance;
        Game.Do("Uimanager.OnReplay");
        // Replay reloads the scene, so a new Uimanager instance appears and the counters come from
        // the saved prefs.
        Assert.NotSame(before, Uimanager.instance);
        Assert.Contains("Games played: 1", Program.Screen());
        Assert.Contains("panels: Menu, PanelPlay", Program.Screen());
    }

    [Fact]
    public void ATouchedDiamondFliesToTheCounterAndIsSaved()
    {
        Game.Start(2);
        Game.Do("Uimanager.Play", "wait 5", "tap");
        // With seed 2 the flight touches a diamond; it is counted, saved and hidden, and its sound
        // plays once.
        Assert.True(Game.WaitUntil(3, () => Uimanager.instance.diamond == 1));
        Assert.Contains("Diamonds: 1", Program.Screen());
        Assert.Contains("int DIAMOND=1", Game.Saved);
        Assert.False(MapManager.instance.postpostDiamond.gameObject.activeSelf);
        Assert.Equal(1, SoundManager.Instance.diamod.timesPlayed);
    }

    [Fact]
    public void TheCameraFollowsWithParallaxAndShakesOnDeathWhileTheSceneMoves()
    {
        Game.Start(7, Tutored);
        // Start positions are recorded before play to show that each decoration moves.
        Transform kite = CameraFolow.Instance.posFan.GetChild(2), bird = Game.Named("Bird").transform, balloon = Game.Named("Balloon").transform;
        Vector3 kiteAt = kite.position, birdAt = bird.position, balloonAt = balloon.position;
        Game.Do("Uimanager.Play", "wait 2.8");
        CameraFolow camera = CameraFolow.Instance;
        Assert.True(camera.transform.position.x > 0.3f);
        Assert.True(Game.Named("Hills").transform.position.x > 0.3f);
        Vector2 sky = camera.mest.material.mainTextureOffset, city = camera.mestCity.material.mainTextureOffset;
        Assert.True(sky.x < 0);
        // The city texture scrolls at twice the sky's rate, compared to four decimals.
        Assert.Equal(2 * sky.x, city.x, 4);
        Assert.True(camera.mestCloud.material.mainTextureOffset.x > 0);
        Assert.True(kite.position.y > kiteAt.y && bird.position != birdAt && balloon.position != balloonAt);
        Assert.True(Game.Named("Balloon").GetComponent<moveObject>().mt.mainTextureOffset.x > 0);

        Vector3 pole = Swing.Instance.taget.transform.position;
        LineRenderer laser = Player.Instance.GetComponent<LineRenderer>();
        // The laser ends at the pole with z one less.
        Assert.Equal(new Vector3(pole.x, pole.y, pole.z - 1), laser.GetPosition(1));
        LineRenderer segment = Swing.Instance.swing[2].GetComponent<LineRenderer>();
        // Each rope segment's line ends at the previous segment's position.
        Assert.Equal(Swing.Instance.swing[1].transform.position, segment.GetPosition(1));

        Vector3 still = camera.transform.position;
        // Tracks the camera position up to the frame the shake starts, so it holds the resting
        // position to compare against.
        Assert.True(Game.WaitUntil(5, () => { if (!camera.vibrate) still = camera.transform.position; return camera.vibrate; }));
        Assert.NotEqual(still, camera.transform.position);
        Game.Do("wait 1");
        Assert.False(camera.vibrate);
        // After the shake the camera returns exactly to where it rested.
        Assert.Equal(still, camera.transform.position);
    }
}
