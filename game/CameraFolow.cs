/*
 * Moves the camera sideways to follow the player whenever the player steps outside the span
 * between the child markers L and R, and scrolls the background and city texture offsets and the
 * fan object in step. A cloud texture drifts every frame. Setting vibrate gives a short shake that
 * ends back where it began. While mocameraWhenSwingFinish is set and play is running, the camera
 * slides right instead, then hands control to Uimanager.OnPlay. ChanGeMaps picks one of three map
 * looks and resets the scrolling.
 */
using System.Collections.Generic;
using UnityEngine;

public class CameraFolow : MonoBehaviour
{

    private Transform taget;

    private Transform R;
    private Transform L;
    public bool vibrate;
    private float VX;
    private float VY;
    private float timedelay;
    private float distance;
    private Vector3 post;
    public bool mocameraWhenSwingFinish;
    static CameraFolow instance;
    public MeshRenderer mest;
    public MeshRenderer mestCity;
    public MeshRenderer mestCloud;
    Vector2 posTexture = new Vector2(0, 0);
    Vector2 posTextureCity = new Vector2(0, 0);
    Vector2 posTextureCloud = new Vector2(0, 0);
    public List<Material> mes1 = new List<Material>();
    public List<Material> mestCity1 = new List<Material>();
    public static CameraFolow Instance
    {
        get
        {
            return instance;
        }
    }

    public Vector3 postData;
    public Transform posFan;
    // Use this for initialization
    void Start()
    {
        postData = this.transform.position;
        mocameraWhenSwingFinish = false;
        instance = this;
        R = transform.FindChild("R");
        L = transform.FindChild("L");
        // Half the marker span; Update only flips its sign. For example, markers 8 units apart
        // give 4, so a player at x = -5 past L puts the camera at x = -1.
        distance = (R.position.x - L.position.x) / 2;
        taget = Player.Instance.transform;
    }
    public void ChanGeMaps()
    {
        posFan.GetComponent<Fan>().ReSetTranForm();
        posTextureCity = new Vector2(0, 0);
        posTextureCloud = new Vector2(0, 0);
        // The integer Range excludes 3, so j is 0 to 2. mes1 and mestCity1 need three entries, and
        // the fan needs three children, matched by index.
        int j = Random.Range(0, 3);
        mest.material = mes1[j];
        mestCity.material = mestCity1[j];
        for (int i = 0; i < 3; i++)
        {
            if (i == j)
            {
                posFan.GetComponent<Fan>().transform.GetChild(i).gameObject.SetActive(true);
                continue;
            }
            posFan.GetComponent<Fan>().transform.GetChild(i).gameObject.SetActive(false);
        }
        mest.material.mainTextureOffset = posTexture;
        mestCity.material.mainTextureOffset = posTextureCity;
    }

    // Update is called once per frame
    void Update()
    {

        if (mocameraWhenSwingFinish == false)
        {
            // Inside the L–R span the camera stays still, so textures and fan only move while it
            // follows.
            if (taget.position.x <= L.position.x || taget.position.x >= R.position.x)
            {
                if (taget.position.x <= L.position.x)
                {
                    // The city scrolls twice as fast as the background, which gives the parallax.
                    posTexture.x += Time.deltaTime * 0.02f;
                    posTextureCity.x += Time.deltaTime * 0.04f;
                    posFan.Translate(-Time.deltaTime * 0.35f, 0, 0);
                    distance = Mathf.Abs(distance);
                }
                else
                {
                    posTexture.x +=  -Time.deltaTime * 0.02f;
                    posTextureCity.x +=  -Time.deltaTime * 0.04f;
                    distance = -Mathf.Abs(distance);
                    posFan.Translate(Time.deltaTime * 0.35f, 0, 0);
                }
                // The sign of distance puts the camera on the far side of the player from the edge
                // it crossed.
                transform.position = new Vector3(taget.position.x + distance, transform.position.y, transform.position.z);
                mest.material.mainTextureOffset = posTexture;
                mestCity.material.mainTextureOffset = posTextureCity;
            }
            posTextureCloud.x += Time.deltaTime * 0.02f;
            mestCloud.material.mainTextureOffset = posTextureCloud;
            if (vibrate)
            {
                // timedelay is 0 only at the start of a shake, because the reset below sets it
                // back to 0, so the resting position is captured once.
                if (timedelay == 0)
                {
                    post = transform.position;
                }
                timedelay += Time.deltaTime;
                // For 0.2 seconds the camera jitters by up to ±0.03 in x and ±0.02 in y each
                // frame.
                if (timedelay < 0.2 && timedelay >= 0)
                {
                    VX = Random.Range(-0.03f, 0.03f);
                    VY = Random.Range(-0.02f, 0.02f);
                    transform.Translate(VX, VY, 0);
                }
                else
                {
                    // After that it returns at 20 units per second, and the shake ends only when
                    // it reaches the exact saved position.
                    transform.position = Vector3.MoveTowards(transform.position, post, 20 * Time.deltaTime);
                    if (transform.position == post)
                    {
                        timedelay = 0;
                        vibrate = false;
                    }
                }

            }
        }
        else
        {
            if (Uimanager.instance.isplay)
            {
                // The camera moves right at 3 units per second until the L marker is within 0.05
                // of the player.
                if (L.position.x + 0.05f <= taget.position.x)
                {
                    transform.Translate(3 * Time.deltaTime, 0, 0);
                }
                else
                {
                    Uimanager.instance.OnPlay(Uimanager.instance.panelPlay);
                    mocameraWhenSwingFinish = false;
                }
            }
        }
    }


}
