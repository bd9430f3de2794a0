/*
 * Builds a ground row from a pool of 25 tile objects, then lifts the first few tiles out as a
 * separate platform that rises into place with a post on top. CreateManMap lays the row and calls
 * CreateWall. Update raises the platform while moveToPost is set. After Player reports a landing
 * through OnSwingSucces, Update slides the platform and the player back to the row's end while
 * swingSucces is set. vectorWall holds the next free x along the row, and size/offset hold one
 * tile's original collider so every resize can be undone; OnRePlay restores all tiles and
 * rebuilds.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapManager : MonoBehaviour {

    public GameObject titleMap;
    public static MapManager instance;
    public List<GameObject> title = new List<GameObject>();
    public bool swingFinish;
    public bool swingOk;

    public Transform postBetween;
    public Transform postpostDiamond;
    /// <summary>
    /// Collider size and offset of a single tile, captured from tile 0 before it is stretched, and
    /// used to restore every tile.
    /// </summary>
    private Vector2 size;
    private Vector2 offset;
    /// <summary>
    /// Placement cursor that starts at x -1.135 and advances one collider width per tile laid, so
    /// after CreateManMap it points just past the last tile.
    /// </summary>
    private Vector2 vectorWall = new Vector2(-1.135f, 0);
    /// <summary>
    /// Is zero whenever CreateWall starts, since it is reset at the end of CreateWall and in
    /// OnRePlay.
    /// </summary>
    private int countGetWall;
    /// <summary>
    /// Transforms of the tiles forming the current platform, in left-to-right order.
    /// </summary>
    private List<Transform> wallMove = new List<Transform>();
    private bool swingSucces;
    private bool moveToPost;
    private Vector3 tagetMove;
    private Vector3 tagetswingSucces;
    private float distance;
    private float distanceX;

    /// <summary>
    /// Total x distance the row has been shifted by successful landings; Player.OnDie clears it,
    /// and OnRePlay adds it to the start x when swingOk is set.
    /// </summary>
    public float mapsData;

    private void Awake()
    {
        instance = this;
        swingFinish = false;
    }

    // Use this for initialization
    void Start()
    {

        // The 25 tiles are created once; later layouts only reposition and resize them.
        for (int i = 0; i < 25; i++)
        {
            title.Add(Instantiate(titleMap));
        }

        CreateManMap();

    }

    void CreateManMap()
    {
        for (int i = 0; i < 25; i++)
        {
            title[i].transform.position = vectorWall;
            // Tiles are laid edge to edge, so with a collider width of 1, tile i sits at x =
            // -1.135 + i.
            vectorWall.x += title[i].GetComponent<BoxCollider2D>().size.x;
            title[i].transform.GetChild(1).transform.localScale = new Vector3(1, 2, 1);
            title[i].SetActive(true);
            // Only tile 0 gets an enabled collider, stretched to cover the whole row so the ground
            // is one long surface.
            if (i == 0)
            {
                title[i].GetComponent<BoxCollider2D>().enabled = true;


                float x = title[i].GetComponent<BoxCollider2D>().size.x;
                size = title[i].GetComponent<BoxCollider2D>().size;
                offset = title[i].GetComponent<BoxCollider2D>().offset;

                // The width becomes 25 tiles and the offset moves right by 12 widths (25w/2 -
                // w/2), so the left edge stays on tile 0's left edge; with w = 1 it spans -0.5 to
                // 24.5 from tile 0's centre.
                title[i].GetComponent<BoxCollider2D>().size = new Vector2(title[i].GetComponent<BoxCollider2D>().size.x * 25, title[i].GetComponent<BoxCollider2D>().size.y);
                title[i].GetComponent<BoxCollider2D>().offset = new Vector2(title[i].GetComponent<BoxCollider2D>().offset.x + title[i].GetComponent<BoxCollider2D>().size.x / 2 - x / 2, title[i].GetComponent<BoxCollider2D>().offset.y);

            }

            if (i == 24)
            {
                // The last tile's child(1) is narrowed to 0.7 and nudged left, giving the row a
                // closing edge piece.
                title[i].transform.GetChild(1).transform.localScale = new Vector3(0.7f, 2, 1);
                title[i].transform.GetChild(1).transform.localPosition = new Vector3(-0.023f, 0, 0);
            }

        }
        // Random.Range with ints excludes the upper bound, so the platform is 1 to 5 tiles wide.
        CreateWall(UnityEngine.Random.Range(1, 6));
    }

    public void CreateWall(int style)
    {
        wallMove.Clear();

        // The gap beyond the row is 0.6 plus up to 1.2, and the platform's resting height is
        // lowered by up to 0.8.
        float extraGap = UnityEngine.Random.Range(0f, 1.2f);
        float drop = UnityEngine.Random.Range(0f, -0.8f);
        float x = 0.6f;

        // Takes the first style tiles of the pool, so these leave the row and become the platform.
        for (int i = countGetWall; i < countGetWall + style; i++)
        {
            // Each tile goes past the row end plus the gap, and x grows by one width per tile so
            // the tiles sit side by side.
            title[i].transform.position = new Vector3(vectorWall.x + x + extraGap, vectorWall.y, title[countGetWall].transform.position.z);
            title[i].GetComponent<BoxCollider2D>().size = size;
            title[i].GetComponent<BoxCollider2D>().offset = offset;
            title[i].transform.GetChild(1).transform.localScale = new Vector3(0.6f, 2, 1);
            x += title[i].GetComponent<BoxCollider2D>().size.x;

            // On a multi-tile platform, the first tile's collider is sized to the whole platform,
            // the two end pieces are narrowed to 0.7 and shifted inward, and middle tiles keep
            // full scale.
            if (style > 1)
            {
                if (i == countGetWall)
                {
                    title[i].transform.GetChild(1).transform.localScale = new Vector3(0.7f, 2, 1);
                    title[i].transform.GetChild(1).transform.localPosition = new Vector3(0.023f, 0, 0);

                    // Uses the same stretching rule as the row: with style 3 and w 1, the width
                    // becomes 3 and the offset moves by +1, covering all three tiles.
                    title[i].GetComponent<BoxCollider2D>().size = new Vector2(title[i].GetComponent<BoxCollider2D>().size.x * style, title[countGetWall + 1].GetComponent<BoxCollider2D>().size.y);
                    title[i].GetComponent<BoxCollider2D>().offset = new Vector2(title[i].GetComponent<BoxCollider2D>().offset.x + title[i].GetComponent<BoxCollider2D>().size.x / 2 - size.x / 2, title[i].GetComponent<BoxCollider2D>().offset.y);
                }

                else if (i == countGetWall + style - 1)
                {
                    title[i].transform.GetChild(1).transform.localScale = new Vector3(0.7f, 2, 1);
                    title[i].transform.GetChild(1).transform.localPosition = new Vector3(-0.023f, 0, 0);
                }
                else
                {
                    title[i].transform.GetChild(1).transform.localScale = new Vector3(1, 2, 1);
                }
            }

            wallMove.Add(title[i].transform);

            // Update reads only the y and z of this target, so its x has no effect on motion.
            if (i == countGetWall)
            {
                // Rise target for the platform; its y uses the same random drop as the post.
                tagetMove = new Vector3(vectorWall.x + x + extraGap, (vectorWall.y - 0.6f + drop), title[countGetWall].transform.position.z);

            }


        }


        // The post is centred on the platform: with 3 tiles of width 1, x = first + 1.5 - 0.5, the
        // middle tile's centre. It sits 0.1 in front in z.
        postBetween.transform.position = new Vector3(wallMove[0].transform.position.x + size.x * wallMove.Count / 2 - size.x / 2
            , wallMove[0].transform.GetChild(0).position.y - 0.6f + drop, wallMove[0].position.z - 0.1f);

        foreach (var item in wallMove)
        {
            // Tiles start 5 units below their target so Update can raise them at 15 units per
            // second.
            item.Translate(0, -5, 0);
        }
        moveToPost = true;
        countGetWall += style;

        // Tile style+1's collider is widened to the 25 - style tiles left in the row. The offset
        // of W/2 - 1.5w puts its left edge on tile style's left edge, so the rest of the row keeps
        // one continuous ground collider.
        title[countGetWall + 1].GetComponent<BoxCollider2D>().size = new Vector2(title[countGetWall + 1].GetComponent<BoxCollider2D>().size.x * (25 - style), title[countGetWall + 1].GetComponent<BoxCollider2D>().size.y);
        title[countGetWall + 1].GetComponent<BoxCollider2D>().offset = new Vector2(title[countGetWall + 1].GetComponent<BoxCollider2D>().offset.x + title[countGetWall + 1].GetComponent<BoxCollider2D>().size.x / 2 - size.x * 1.5f, title[countGetWall + 1].GetComponent<BoxCollider2D>().offset.y);
        title[countGetWall + 1].GetComponent<BoxCollider2D>().enabled = true;
        // Reset so the next call starts again from tile 0.
        countGetWall = 0;
    }


    public void OnSwingSucces()
    {
        // Repeat calls are ignored while a slide is already running.
        if (!swingSucces)
        {
            postBetween.gameObject.SetActive(false);
            // The platform will slide to the row end stored in vectorWall. The player's height
            // above the first platform tile and x offset from it are recorded so the player rides
            // along.
            tagetswingSucces = vectorWall;
            distance = Vector2.Distance(Player.Instance.transform.position, new Vector2(Player.Instance.transform.position.x, wallMove[0].position.y));
            distanceX = Player.Instance.transform.position.x - wallMove[0].position.x;
            // The slide begins 0.6 seconds later through OnSwingFinis.
            Invoke("OnSwingFinis", 0.6f);
        }
    }

    void OnSwingFinis()
    {
        // The player's collider becomes a trigger so it passes through tiles during the slide;
        // Player.OnTriggerExit2D can make it solid again once it leaves a wall while flying.
        Player.Instance.GetComponent<CircleCollider2D>().isTrigger = true;
        swingSucces = true;
    }

    public void OnRePlay()
    {
        vectorWall.x = -1.135f;
        vectorWall.y = 0;

        // The row starts shifted by the distance covered only after a successful landing, since
        // OnDie clears both mapsData and swingOk.
        if (swingOk)
        {
            vectorWall.x += mapsData;
        }

        countGetWall = 0;
        // Every tile gets its original collider back, disabled, plus default child scale and
        // position, before the row is rebuilt.
        for (int i = 0; i < title.Count; i++)
        {
            title[i].GetComponent<BoxCollider2D>().size = size;
            title[i].GetComponent<BoxCollider2D>().offset = offset;
            title[i].GetComponent<BoxCollider2D>().enabled = false;
            title[i].transform.GetChild(1).transform.localScale = new Vector3(1, 2, 1);
            title[i].transform.GetChild(1).transform.localPosition = new Vector3(0, 0, 0);
            title[i].transform.GetChild(1).transform.localScale = new Vector3(1, 2, 1);


        }

        CreateManMap();

    }

    // Update is called once per frame
    void Update()
    {
        if (moveToPost)
        {

            for (int i = 0; i < wallMove.Count; i++)
            {
                // Tiles rise only vertically toward the target height at 15 units per second; x is
                // kept.
                wallMove[i].position = Vector3.MoveTowards(wallMove[i].position, new Vector3(wallMove[i].position.x, tagetMove.y, tagetMove.z), 15 * Time.deltaTime);
                // Once the platform reaches its height, the post appears and the diamond loses any
                // Rigidbody2D so it stays put. Range(0, 6) then gives a 1 in 6 chance that the
                // diamond is shown 0.2 above the post.
                if (wallMove[0].position == new Vector3(wallMove[i].position.x, tagetMove.y, tagetMove.z))
                {
                    postBetween.gameObject.SetActive(true);
                    Destroy(postpostDiamond.GetComponent<Rigidbody2D>());
                    int rd = UnityEngine.Random.Range(0, 6);
                    if (rd == 0)
                    {
                        postpostDiamond.gameObject.SetActive(true);
                        postpostDiamond.transform.position =
                        new Vector3(postBetween.position.x, postBetween.position.y + 0.2f, postBetween.position.z);
                    }
                    moveToPost = false;
                }


            }
        }

        else if (swingSucces)
        {

            for (int i = 0; i < wallMove.Count; i++)
            {

                // Tiles slide at 5 units per second to consecutive slots starting at the row end.
                wallMove[i].position = Vector3.MoveTowards(wallMove[i].position,
               new Vector3(tagetswingSucces.x + i * size.x, tagetswingSucces.y,
               tagetswingSucces.z), 5 * Time.deltaTime);

                if (i == 0)
                {

                    // The player moves once per frame, together with the first tile, keeping the
                    // offsets recorded in OnSwingSucces.
                    Player.Instance.transform.position = Vector3.MoveTowards(Player.Instance.transform.position, new Vector3(tagetswingSucces.x + distanceX, tagetswingSucces.y + distance, tagetswingSucces.z), 5 * Time.deltaTime);
                }

                // When the player reaches its spot, the tiles are snapped exactly and all tile
                // visuals are reset. The platform's right end then gets the narrow edge piece, so
                // it now closes the row.
                if (Player.Instance.transform.position == new Vector3(tagetswingSucces.x + distanceX, tagetswingSucces.y + distance, tagetswingSucces.z))
                {

                    for (int t = 0; t < wallMove.Count; t++)
                    {
                        wallMove[t].transform.position = new Vector3(tagetswingSucces.x + t * size.x, tagetswingSucces.y, wallMove[t].transform.position.z);
                        wallMove[t].transform.GetChild(1).transform.localScale = new Vector3(1, 2, 1);
                    }

                    for (int t = 0; t < 25; t++)
                    {

                        title[t].transform.GetChild(1).transform.localScale = new Vector3(1, 2, 1);
                        title[t].transform.GetChild(1).transform.localPosition = new Vector3(0, 0, 0);
                    }

                    if (wallMove.Count == 1)
                    {
                        wallMove[0].transform.GetChild(1).transform.localScale = new Vector3(0.7f, 2, 1);
                        wallMove[0].transform.GetChild(1).transform.localPosition = new Vector3(-0.023f, 0, 0);

                    }

                    else
                    {
                        wallMove[0].transform.GetChild(1).transform.localScale = new Vector3(1, 2, 1);
                        wallMove[0].transform.GetChild(1).transform.localPosition = new Vector3(0f, 0, 0);

                        wallMove[wallMove.Count - 1].transform.GetChild(1).transform.localScale = new Vector3(0.7f, 2, 1);
                        wallMove[wallMove.Count - 1].transform.GetChild(1).transform.localPosition = new Vector3(-0.023f, 0, 0);

                    }

                    // Records the shift and moves the swing target right by the platform width;
                    // for example, 3 tiles of width 1 move both by 3.
                    mapsData += size.x * wallMove.Count;
                    Swing.Instance.taget.transform.Translate(size.x * wallMove.Count, 0, 0);
                    // Camera follow starts half a second later, and break ends the loop because
                    // the slide is finished.
                    Invoke("ContinuedRun", 0.5f);
                    Player.Instance.GetComponent<lAZE>().SetLight(false);
                    swingSucces = false;
                    break;
                }
            }

        }
    }


    void ContinuedRun()
    {
        CameraFolow.Instance.mocameraWhenSwingFinish = true;

    }
}
