/*
 * Decides how the character's flight ends. While Swing reports flight, each collision is sorted by
 * three small overlap probes into a landing (FlyTap) or a death (OnDie). FlyTap scores the landing
 * and hands over to MapManager.OnSwingSucces. OnDie resets MapManager, Swing and the camera and
 * starts the UI's death routine. The collider switches between trigger and solid, so contacts only
 * count after the player has left a wall while flying.
 */
using UnityEngine;
using UnityEngine.UI;


public class Player : MonoBehaviour
{
    public bool isFly;
    public float speed;
    public static Player Instance;
    public Transform pointCheckWall;
    public Transform pointCheckWallLeft;
    public Transform pointCheckWallRight;
    public LayerMask layerWall;
    private bool downWall, leftWall, rightWall, checkDie;
    bool checkColision;
    public Vector3 postPlayer;

    void Awake()
    {
        checkDie = false;
        Instance = this;
        checkColision = false;
        postPlayer = transform.position;
    }

    // Use this for initialization
    void Start()
    {
        
    }

   

    private void OnCollisionEnter2D(Collision2D collision)
    {

        // Contacts matter only during flight; the Swing component sits on this same object.
        if (GetComponent<Swing>().fly)
        {
            // Probe radii are 0.03 below the feet and 0.1 at each side, checked against layerWall.
            downWall = Physics2D.OverlapCircle(pointCheckWall.position, 0.03f, layerWall);
            leftWall = Physics2D.OverlapCircle(pointCheckWallLeft.position, 0.1f, layerWall);
            rightWall = Physics2D.OverlapCircle(pointCheckWallRight.position, 0.1f, layerWall);

            // Ground below with nothing on the right is a landing. Ground below with a wall on the
            // right is a death only while falling; otherwise the contact is ignored.
            if (downWall)
            {
                if (!rightWall)
                {
                    FlyTap();
                }
                else if (GetComponent<Rigidbody2D>().velocity.y < 0)
                {
                    OnDie();
                }

            }
            else
            {


                // Without ground below, the contact is ignored only when no wall is on the left
                // and the body is neither moving left nor falling; every other case dies.
                if ((leftWall && !rightWall) || GetComponent<Rigidbody2D>().velocity.x < 0 || GetComponent<Rigidbody2D>().velocity.y < 0)
                {
                    OnDie();
                }
                else if (leftWall)
                {
                    OnDie();
                }
            }
        }



    }

    private void OnTriggerEnter2D(Collider2D collision)
    {

    }

    public void OnDie()
    {
        // A shown diamond without physics gets a Rigidbody2D so it falls; the check keeps a second
        // one from being added.
        if(MapManager.instance.postpostDiamond.gameObject.activeInHierarchy && !Diamond.Instance.gameObject.GetComponent<Rigidbody2D>())
        {
            Diamond.Instance.gameObject.AddComponent<Rigidbody2D>();
        }
        transform.Translate(0, -0.2f, 0);
        SoundManager.Instance.die.Play();
        // Clears the row shift and swingOk so MapManager.OnRePlay rebuilds from the base start,
        // and puts the swing target back at its fixed starting position.
        MapManager.instance.mapsData = 0f;
        Swing.Instance.taget.transform.position = new Vector3(2.588f, 2.125f, 0);
        MapManager.instance.swingOk = false;
        checkColision = false;
        GetComponent<Swing>().fly = false;
        GetComponent<HingeJoint2D>().enabled = false;
        GetComponent<lAZE>().SetLight(true);
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        Uimanager.instance.StartCoroutine(Uimanager.instance.OnDie());
        checkColision = false;
        Swing.Instance.amin.SetInteger("style", 0);
        CameraFolow.Instance.vibrate = true;
    }

    void FlyTap()
    {
        GetComponent<lAZE>().SetLight(true);
        Swing.Instance.amin.SetInteger("style", 0);
       

        if (MapManager.instance.postpostDiamond.gameObject.activeInHierarchy)
        {
            Diamond.Instance.gameObject.AddComponent<Rigidbody2D>();
        }

        // A landing is perfect when the player's x is within 0.1 of the post: x 3.05 against 3.0
        // scores +2, while 3.15 scores +1.
        if (IsPerfect(transform.position, MapManager.instance.postBetween.position))
        {
            SoundManager.Instance.perfect.Play();
        }
        else
        {
            SoundManager.Instance.swingFinish.Play();
        }

        // The collider becomes a trigger while the platform carries the player.
        GetComponent<CircleCollider2D>().isTrigger = true;
        transform.FindChild("Canvas").GetComponent<Animator>().SetTrigger("add");
        transform.FindChild("Canvas").GetChild(0).GetComponent<UnityEngine.UI.Text>().text = IsPerfect(transform.position, MapManager.instance.postBetween.position) ? "Perfect +2" : "+1";
        Uimanager.instance.UpdateScore(IsPerfect(transform.position, MapManager.instance.postBetween.position) == true ? 2 : 1);

        MapManager.instance.swingOk = true;
        checkColision = false;
        GetComponent<Swing>().fly = false;
        GetComponent<HingeJoint2D>().enabled = false;
        // Gravity is turned off and velocity zeroed so physics does not fight MapManager's slide.
        GetComponent<Rigidbody2D>().gravityScale = 0;
        GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        MapManager.instance.OnSwingSucces();
        GetComponent<Swing>().smoke.SetActive(false);

    }

    bool IsPerfect(Vector2 player, Vector2 taget)
    {
        bool check = false;
        float distance = player.x - taget.x;
        distance = Mathf.Abs(distance);
        if (distance < 0.1f)
        {
            check = true;
        }

        return check;

    }

    void OnTriggerExit2D(Collider2D collision)
    {
        // Leaving a wall-tagged trigger while flying restores a solid collider, so the next
        // contact reaches OnCollisionEnter2D.
        if (collision.CompareTag("wall"))
        {
            if (GetComponent<Swing>().fly)
            {
                checkColision = true;
                GetComponent<CircleCollider2D>().isTrigger = false;
            }


        }
    }

    private void OnCollisionEnter(Collision collision)
    {

    }
}
