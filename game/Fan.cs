/*
 * Animates the fan's three children. The first two spin at 30 degrees per second. The third drifts
 * up and left and jumps back to its starting local position once its world y passes 8.
 * ReSetTranForm restores the local position saved in Start, which undoes CameraFolow's
 * translations when maps change.
 */
using UnityEngine;

public class Fan : MonoBehaviour {
    GameObject fan;
    GameObject fan2;
    GameObject fan3;
    public Vector3 post;
    public Vector3 postlo;
    public void ReSetTranForm()
    {
        transform.localPosition = post;
    }
	// Use this for initialization
	void Start () {
        fan = transform.GetChild(0).transform.gameObject;
        fan2 = transform.GetChild(1).transform.gameObject;
        fan3 = transform.GetChild(2).transform.gameObject;
        // Start overwrites any inspector value of post and postlo with the scene positions.
        post = transform.localPosition;
        postlo = fan3.transform.localPosition;
    }
	
	// Update is called once per frame
	void Update () {
        fan.transform.Rotate(0, 0, 30 * Time.deltaTime);
        fan2.transform.Rotate(0, 0, 30 * Time.deltaTime);
        fan3.transform.Translate(-0.1f * Time.deltaTime, 0.3f * Time.deltaTime, 0);
        if (fan3.transform.position.y > 8)
        {
            fan3.transform.localPosition = postlo;
        }
    }
}
