using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the scene that the Unity editor would hold: every object, field, child and
/// name that the game's scripts set in the editor or look up by index, name, tag or layer.
/// Art is blank: no object has a sprite.
/// </summary>
public static class Scene
{
    /// <summary>
    /// The tile sits on this layer, and runner.layerWall and swing.layerFall use the mask 1
    /// &lt;&lt; 8 = 256, so a change here must reach all three.
    /// </summary>
    public const int GroundLayer = 8;
    /// <summary>
    /// This order sets the indexes of characters.player and characters.playerUI and the names under
    /// CharacterOpen. Both loops run over it, so index i is the same character in each.
    /// </summary>
    public static readonly string[] Characters = { "Runner", "Ninja", "Robot" };

    /// <summary>
    /// The parent is set before the position, so x and y count from the parent's origin.
    /// </summary>
    public static GameObject Make(string name, Transform parent, float x = 0, float y = 0, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent;
        }
        go.transform.localPosition = new Vector3(x, y, 0);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, Transform parent, float x = 0, float y = 0) where T : Component, new()
    {
        return Make(name, parent, x, y).AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    public static void Build()
    {
        // The ground: a tile 0.15 wide whose top (child 0) is 2 above its origin, just below the
        // pole's anchor, over a brick (child 1); its collider reaches 5 down from the top.
        GameObject tile = Make("Tile", null, 0, 0, false);
        tile.tag = "wall";
        tile.layer = GroundLayer;
        BoxCollider2D ground = tile.AddComponent<BoxCollider2D>();
        // A height of 5 centred 0.5 below the origin spans y -3 to 2, so the collider's upper edge
        // meets Top.
        ground.size = new Vector2(0.15f, 5);
        ground.offset = new Vector2(0, -0.5f);
        ground.enabled = false;
        Make("Top", tile.transform, 0, 2);
        Make("Brick", tile.transform);

        GameObject pole = Make("Pole", null, 2.588f, 2.125f);
        Rigidbody2D poleBody = pole.AddComponent<Rigidbody2D>();
        // Frozen so that the rope's hinge moves only the rope and the pole stays at its anchor.
        poleBody.constraints = RigidbodyConstraints2D.FreezePosition;

        GameObject rope = Make("Rope", null, 0, 0, false);
        rope.AddComponent<Rigidbody2D>();
        rope.AddComponent<HingeJoint2D>().connectedBody = poleBody;
        rope.AddComponent<LineRenderer>();
        rope.AddComponent<Line>();

        GameObject post = Make("Post", null);
        GameObject gem = Make("Diamond", null, 0.8f, 2.2f, false);
        gem.AddComponent<CircleCollider2D>().radius = 0.1f;
        gem.GetComponent<CircleCollider2D>().isTrigger = true;
        Diamond diamond = gem.AddComponent<Diamond>();

        MapManager map = Add<MapManager>("MapManager", null);
        map.titleMap = tile;
        map.postBetween = post.transform;
        map.postpostDiamond = gem.transform;

        // The player: the runner with its rope, its probes and its characters.
        GameObject player = Make("Player", null, 0, 2.08f);
        player.tag = "Player";
        player.AddComponent<Rigidbody2D>().gravityScale = 0;
        player.AddComponent<HingeJoint2D>().enabled = false;
        CircleCollider2D body = player.AddComponent<CircleCollider2D>();
        body.radius = 0.1f;
        // A trigger, so overlaps with the diamond's trigger come as trigger events, not
        // collisions.
        body.isTrigger = true;
        player.AddComponent<LineRenderer>();
        player.AddComponent<Animator>();
        Player runner = player.AddComponent<Player>();
        Swing swing = player.AddComponent<Swing>();
        lAZE laser = player.AddComponent<lAZE>();
        // From the start height 2.08 this probe sits at 1.98, just under the tile's top at 2. The
        // side probes sit 0.15 out and 0.1 up.
        runner.pointCheckWall = Make("PointCheckWall", player.transform, 0, -0.1f).transform;
        runner.pointCheckWallLeft = Make("PointCheckWallLeft", player.transform, -0.15f, 0.1f).transform;
        runner.pointCheckWallRight = Make("PointCheckWallRight", player.transform, 0.15f, 0.1f).transform;
        runner.layerWall = 1 << GroundLayer;
        GameObject popup = Make("Canvas", player.transform, 0, 0.4f);
        popup.AddComponent<Animator>();
        Label("Points", popup.transform);
        swing.player = player;
        swing.taget = pole;
        swing.sw = rope;
        swing.postFall = Make("PostFall", player.transform, 0, -0.1f).transform;
        swing.layerFall = 1 << GroundLayer;
        swing.smoke = Make("Smoke", player.transform, -0.1f, -0.08f);
        laser.taget1 = pole.transform;

        ManagerCharracter characters = Add<ManagerCharracter>("ManagerCharracter", null);
        foreach (string name in Characters)
        {
            // The hand is child 0 of child 0 of child 3 of child 0 of child 0 of the body.
            GameObject look = Make(name, player.transform);
            Transform bones = Make("Body", look.transform).AddComponent<Animator>().transform;
            Transform spine = Make("Spine", Make("Hips", bones).transform).transform;
            // Head, ArmLeft and Legs come first so that ArmRight is child 3 of Spine, as the hand
            // path needs. A child added before it moves the hand.
            Make("Head", spine);
            Make("ArmLeft", spine);
            Make("Legs", spine);
            Transform hand = Make("Hand", Make("Forearm", Make("ArmRight", spine).transform).transform, 0.1f).transform;
            // Only the first character's hand is kept, since later passes find taget already set.
            laser.taget = laser.taget ?? hand;
            characters.player.Add(look);
        }

        CameraFolow camera = Add<CameraFolow>("Main Camera", null);
        camera.transform.position = new Vector3(0, 1.5f, -10);
        Make("R", camera.transform, 2);
        Make("L", camera.transform, -2);
        camera.mest = Add<MeshRenderer>("Sky", camera.transform);
        camera.mestCity = Add<MeshRenderer>("City", camera.transform);
        camera.mestCloud = Add<MeshRenderer>("Cloud", camera.transform);
        camera.mestCloud.material = new Material("Clouds");
        // Index i of mes1 and mestCity1 is the same theme, and index 0, Day, is shown at start.
        foreach (string theme in new[] { "Day", "Dusk", "Night" })
        {
            camera.mes1.Add(new Material("Sky " + theme));
            camera.mestCity1.Add(new Material("City " + theme));
        }
        camera.mest.material = camera.mes1[0];
        camera.mestCity.material = camera.mestCity1[0];

        Fan fan = Add<Fan>("Fan", null, 0, 1);
        Make("Windmill", fan.transform, -1.5f);
        Make("Windmill2", fan.transform, 1.5f);
        Make("Kite", fan.transform, 0, 1);
        camera.posFan = fan.transform;

        FoLowPlayer follower = Add<FoLowPlayer>("Hills", null);
        Make("R", follower.transform, 2);
        Make("L", follower.transform, -2);

        moveObject balloon = Add<moveObject>("Balloon", null, 3, -3);
        balloon.propeller = Make("Propeller", balloon.transform, 0, -0.3f);
        balloon.cloud = Make("BalloonCloud", balloon.transform);
        balloon.mt = new Material("Balloon");
        Add<demo>("Bird", null, 0, 3);

        // BuildUi runs first because it sets Menu, which the sound toggle below is parented to.
        BuildUi(diamond, characters, swing);

        SoundManager sound = Add<SoundManager>("SoundManager", null);
        sound.swingFinish = Add<AudioSource>("SwingFinish", sound.transform);
        sound.diamod = Add<AudioSource>("Diamond", sound.transform);
        sound.die = Add<AudioSource>("Die", sound.transform);
        sound.perfect = Add<AudioSource>("Perfect", sound.transform);
        // With Menu still null, Make would leave the toggle at the scene root without an error.
        sound.toggleSound = Add<Toggle>("SoundToggle", Menu);

        AdmodADS ads = Add<AdmodADS>("AdmodADS", null);
        ads.idBanner = "banner-unit";
        ads.idFullBanner = "fullscreen-unit";
        ads.idVideo = "video-unit";
        Add<FBAPI>("FBAPI", null).linkShare = "https://example.com/rope-swing";
        OneSignalAPI push = Add<OneSignalAPI>("OneSignalAPI", null);
        push.useOneSignal = true;
        push.idOnesignal = "android-app-id";
        push.idOnesignalIOS = "app-id";
        push.idapp = "google-project";
    }

    public static Transform Menu;

    static void BuildUi(Diamond diamond, ManagerCharracter characters, Swing swing)
    {
        GameObject canvas = Make("UI", null, 0, 0);
        canvas.AddComponent<Animator>();
        Uimanager ui = canvas.AddComponent<Uimanager>();
        // Child 0 is the main screen, child 1 the HUD; the play panel sits on the main screen.
        Menu = Make("Menu", canvas.transform).transform;
        Transform hud = Make("HUD", canvas.transform, 0, 0, false).transform;
        ui.scoreTxtMain = Label("BestScore", Menu);
        ui.GameplayedMain = Label("GamesPlayed", Menu);
        GameObject panelPlay = Make("PanelPlay", Menu);
        ui.panelPlay = panelPlay;
        ui.scoreTxtOnLost = Label("Score", panelPlay.transform);
        ui.scoreMaxTxtOnLost = Label("BestOnLost", panelPlay.transform);
        ui.newBestl = Make("NewBest", panelPlay.transform, 0, 0, false);
        ui.scoreTxt = Label("ScoreHud", hud);
        Transform counter = Make("DiamondCounter", canvas.transform, -2, 4).transform;
        ui.diamondTxt = Label("Diamonds", counter);
        diamond.taget = counter;
        ui.effctLigthOnDie = Make("Flash", canvas.transform, 0, 0, false);
        swing.panelHowToPlay = Make("HowToPlay", canvas.transform, 0, 0, false);

        // The gift: child 1 holds the four offers, child 2 the reward panel.
        GameObject gift = Make("Gift", canvas.transform);
        gift.AddComponent<Animator>();
        ui.gift = gift;
        Make("GiftBox", gift.transform);
        Transform offers = Make("Offers", gift.transform).transform;
        // The offers in child order are TimedGift 0, VideoGift 1, UnlockGift 2 and ShareGift 3,
        // all hidden at start.
        Transform timed = Make("TimedGift", offers, 0, 0, false).transform;
        Make("GetMark", timed, 0, 0, false);
        Label("Countdown", timed);
        Make("VideoGift", offers, 0, 0, false);
        Transform unlock = Make("UnlockGift", offers, 0, 0, false).transform;
        Make("UnlockIcon", unlock);
        Label("UnlockProgress", unlock);
        Make("ShareGift", offers, 0, 0, false);
        // Reward is made third, as child 2 of the gift, and starts hidden. Shine is its only
        // child.
        ui.posEffct = Make("Shine", Make("Reward", gift.transform, 0, 0, false).transform);

        // The character panel: a button each, child 0 locked, child 1 unlocked with child 1 the
        // selection mark, and the unlock window with a child named as each character.
        Transform panel = Make("CharacterPanel", canvas.transform).transform;
        ui.characterOpen = Make("CharacterOpen", canvas.transform).transform;
        foreach (string name in Characters)
        {
            GameObject button = Make(name, panel);
            // Locked must be made before Unlocked, and Icon before Selected, to give the child
            // indexes described above.
            Make("Locked", button.transform);
            Transform unlocked = Make("Unlocked", button.transform).transform;
            Make("Icon", unlocked);
            Make("Selected", unlocked);
            characters.playerUI.Add(button);
            // Each character gets one child under CharacterOpen, named as the character.
            Make(name, ui.characterOpen);
        }
    }
}
