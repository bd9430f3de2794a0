/*
 * Follows the player horizontally with the same L/R edge rule as CameraFolow, but without
 * scrolling or shake. Instance is set in Awake, so other scripts can reach it from their Start.
 */
using UnityEngine;

public class FoLowPlayer : MonoBehaviour
{
    private Transform R;
    private Transform L;
    private Transform taget;
    private float distance;
    static FoLowPlayer instance;

    public static FoLowPlayer Instance
    {
        get
        {
            return instance;
        }
    }

    private void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {
        R = transform.FindChild("R");
        L = transform.FindChild("L");
        distance = (R.position.x - L.position.x) / 2;
        taget = Player.Instance.transform;
    }

    // Update is called once per frame
    void Update()
    {
        if (taget.position.x <= L.position.x || taget.position.x >= R.position.x)
        {
            // The offset is +|distance| when the player is past L and −|distance| when past R.
            transform.position = new Vector3(taget.position.x +( taget.position.x<= L.position.x? Mathf.Abs(distance): -Mathf.Abs(distance)), transform.position.y, transform.position.z);
        }
    }
}
