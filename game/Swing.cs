/*
 * Drives the rope mechanic. The character first runs right toward the anchor, then walks left
 * while rope segments from a pool of 50 are chained with hinge joints every 0.19 units. A click
 * releases the character to swing until Player detects a landing or death. FixedUpdate picks the
 * phase from the isRun, swimg and fly flags, and CreateRope links each new segment between the
 * previous tail and the character. A first-run tutorial pauses time once the character has walked
 * far enough, and OnRePlay returns the segments to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class Swing : MonoBehaviour {

    public GameObject player;
    public GameObject taget;
    public GameObject sw;
    private static Swing instance;
    public Transform hand;
    private bool checkFall;
    public Transform postFall;
    public LayerMask layerFall;

    public static Swing Instance
    {
        get
        {
            return instance;
        }
    }
    public List<GameObject> swing = new List<GameObject>();
    public List<GameObject> swingBulling = new List<GameObject>();
    public Animator amin;
    public GameObject smoke;
    Vector2 destiny;

    /// <summary>
    /// While swimg is true, FixedUpdate lays rope and a click may release; Fly and a fall clear it.
    /// </summary>
    public bool swimg;
    public bool isRun;
    public bool fly;
    public GameObject panelHowToPlay;
    Vector2 direction;
    bool howToPlay;
    float checkDistance;
    private void Awake()
    {
        swimg = true;
        instance = this;

        // HOW_TO_PLAY stays 0 until the tutorial has been shown, so howToPlay is true only on a
        // first run.
        if (!PlayerPrefs.HasKey("HOW_TO_PLAY"))
        {
            PlayerPrefs.SetInt("HOW_TO_PLAY", 0);
            PlayerPrefs.Save();
        }

        howToPlay = PlayerPrefs.GetInt("HOW_TO_PLAY") == 0 ? true : false ;
    }
    // Use this for initialization
    void Start()
    {
        // All 50 segments start inactive, and CreateRope takes them in order by count.
        for (int i = 0; i < 50; i++)
        {
            swingBulling.Add(Instantiate(sw));
        }

        for (int i = 0; i < swingBulling.Count; i++)
        {
            swingBulling[i].SetActive(false);
        }

        // checkDistance starts at the anchor's x and is the reference for the 0.19 spacing of new
        // segments.
        checkDistance = taget.transform.position.x;
        postSwingCut = transform.position.x;
        post = taget.transform.position;
        position = player.transform.position.x;
        CreateRope();
        isRun = true;
    }

    private float postSwingCut;
    Vector2 post;
    float getDistance;
    private void Update()
    {
        // A click releases only when rope is being laid, the game is playing, the approach run is
        // over, and this object is more than 0.4 from the anchor.
        if (Input.GetMouseButtonDown(0) && swimg && Uimanager.instance.isplay && !isRun)
        {
            if(Vector2.Distance(transform.position, taget.transform.position) > 0.4f)
            {
                Fly();
            }
        }


    }


    void Fly()
    {
        destiny = taget.transform.position - player.transform.position;
        post = player.transform.position;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        GetComponent<Rigidbody2D>().gravityScale = 3;
        // Enables this body's hinge and attaches the character to the newest segment, which is
        // unfrozen so the chain can swing.
        GetComponent<HingeJoint2D>().enabled = true;
        player.gameObject.GetComponent<HingeJoint2D>().connectedBody = swing[swing.Count - 1].GetComponent<Rigidbody2D>();
        swing[swing.Count - 1].gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        // A downward push of 1000 starts the swing.
        player.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, -1000));

        // Segments from index 2 on are detached from any parent and left free to move.
        for (int i = 0; i < swing.Count; i++)
        {
            if (i > 1)
            {
                swing[i].gameObject.transform.SetParent(null);
                swing[i].gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
            }
        }
        fly = true;
        Player.Instance.isFly = true;
        swimg = false;
        amin.SetInteger("style", 3);
        Player.Instance.GetComponent<lAZE>().SetLight(true);
    }

    public void HowPlayCheck(bool hd)
    {
        if (hd)
        {
            // Pauses once this object's distance to the anchor is at least that of a point 0.2
            // left of the diamond; the saved flag keeps the tutorial from showing again.
            if (Vector2.Distance(transform.position, taget.transform.position) >= Vector2.Distance(new Vector2(MapManager.instance.postpostDiamond.transform.position.x - 0.2f,
               MapManager.instance.postpostDiamond.transform.position.y), taget.transform.position))
            {
                PlayerPrefs.SetInt("HOW_TO_PLAY", 1);
                PlayerPrefs.Save();
                panelHowToPlay.SetActive(true);
                // With timeScale at 0, FixedUpdate stops running, so nothing moves until
                // HowPlayCheck(false) hides the panel, restores time and releases.
                Time.timeScale = 0;
                howToPlay = false;
            }
            
            
        }
        
        else
        {
            panelHowToPlay.SetActive(false);
            Time.timeScale = 1;
            Fly();
        }
    }

    private void FixedUpdate()
    {
        if (fly)
        {
            // Adds a force of (player minus anchor) times 20 plus velocity divided by 0.8: for
            // direction (1, -2) and velocity (0.4, 0) that is (-20, 40) plus (0.5, 0).
            direction = taget.transform.position - player.transform.position;
            player.GetComponent<Rigidbody2D>().AddForce(-direction * 20);
            player.GetComponent<Rigidbody2D>().AddForce((player.GetComponent<Rigidbody2D>().velocity) / 0.8f);
        }
        else
        {
            if (swimg && Uimanager.instance.isplay)
            {
                if (isRun)
                {

                    // In the approach phase the character moves right at 1 unit per second until
                    // it is within 0.15 of the anchor's x, then switches to laying rope.
                    GetComponent<Rigidbody2D>().velocity = new Vector2(1, 0);
                    GetComponent<lAZE>().taget = hand.transform;
                    GetComponent<lAZE>().SetLight(false);
                    if(taget.transform.position.x - transform.position.x< 0.15f)
                    {
                        isRun = false;
                    }
               
                    amin.SetInteger("style", 1);
                    smoke.SetActive(true);
                    GetComponent<LineRenderer>().enabled = false;
                }
                else
                {
                    if (howToPlay)
                    {
                        HowPlayCheck(true);
                    }
               
                    GetComponent<LineRenderer>().enabled = true;
                    Player.Instance.GetComponent<lAZE>().SetLight(false);
                    amin.SetInteger("style", 2);
                    // The character walks left at 1.5 units per second while rope is laid.
                    GetComponent<Rigidbody2D>().velocity = new Vector2(-1.5f, 0);

                    // A segment is added after each 0.19 of leftward travel: with checkDistance
                    // 2.5 and x 2.30, one is added and the reference moves to 2.30.
                    if (checkDistance - player.transform.position.x >= 0.19f)
                    {

                        CreateRope();
                        checkDistance = player.transform.position.x;
                    }

                    // If no layerFall collider lies within 0.2 of postFall, the character has
                    // walked off the edge. Rope laying stops, the tail is unfrozen, gravity is
                    // turned on and, if still playing, Player.OnDie runs.
                    checkFall = Physics2D.OverlapCircle(postFall.position, 0.2f, layerFall);
                    if (!checkFall)
                    {
                        swimg = false;
                        swing[swing.Count - 1].gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                        GetComponent<Rigidbody2D>().gravityScale = 1;
                        if (Uimanager.instance.isplay)
                        {
                            Player.Instance.OnDie();
                        }
                    }
                }

            }
        }
    }

    private void OnSwingSucces()
    {

    }

    int count;
    private void CreateRope()
    {

        // Once all 50 pooled segments are used, a further call ends the run with Player.OnDie.
        if (count < 50)
        {
            GameObject rope = swingBulling[count];

            if (count == 0)
            {
                // The first segment is placed at the anchor, 1 unit nearer in z, and frozen.
                rope.transform.position = taget.transform.position;
                rope.transform.Translate(0, 0, -1);
                rope.transform.rotation = Quaternion.identity;
                swing.Add(rope);
                rope.gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
                rope.SetActive(true);
            }
            else
            {
                // A later segment spawns at the character, hinges to the previous tail and becomes
                // the new frozen tail. The previous tail is unparented and freed, and the
                // character's hinge moves to the new segment.
                rope.transform.position = player.transform.position;
                rope.transform.Translate(0, 0, -1);
                rope.transform.rotation = Quaternion.identity;
                rope.gameObject.GetComponent<HingeJoint2D>().connectedBody = swing[swing.Count - 1].GetComponent<Rigidbody2D>();
                rope.gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition;
                swing[swing.Count - 1].gameObject.transform.parent = null;
                swing[swing.Count - 1].gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
                player.gameObject.GetComponent<HingeJoint2D>().connectedBody = rope.GetComponent<Rigidbody2D>();
                swing.Add(rope);
                rope.SetActive(true);
            }
            post = new Vector2(post.x - 0.2f, post.y);
            count++;
        }
        else
        {
            swimg = false;
            Player.Instance.OnDie();
        }


    }

    float position;
    public void OnRePlay()
    {
        // Segments are deactivated, the list is cleared and count returns to 0, so the pool is
        // reused from the start before a fresh anchor segment is created.
        for (int i = 0; i < swing.Count; i++)
        {
            swing[i].gameObject.SetActive(false);
        }
        swing.Clear();
        count = 0;
        swimg = true;
        fly = false;
        checkDistance = taget.transform.position.x;
        postSwingCut = transform.position.x;
        post = taget.transform.position;
        position = player.transform.position.x;



        GetComponent<Rigidbody2D>().gravityScale = 0;
        isRun = true;
        player.gameObject.GetComponent<HingeJoint2D>().connectedBody = null;

        for (int i = 0; i < swing.Count; i++)
        {
            swing[i].SetActive(false);
            swing[i].gameObject.GetComponent<HingeJoint2D>().connectedBody = null;
            swing[i].gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;

        }
        count = 0;
        CreateRope();
    }
}
