/*
 * Drifts the object left and upward and sends it back to its start once y passes 8. Meanwhile it
 * spins the propeller and scrolls the material's texture sideways.
 */
using UnityEngine;

public class moveObject : MonoBehaviour {

    Vector3 post;
    public GameObject propeller;
    Vector2 postTexture;
    public GameObject cloud;
    public Material mt;
    // Use this for initialization
    void Start () {
        post = transform.position;

    }
	
	// Update is called once per frame
	void Update () {
        transform.Translate(-0.29f * Time.deltaTime,0.5f*Time.deltaTime,0);
        if(transform.position.y > 8)
        {
            transform.position = post;
        }
        propeller.transform.Rotate(0, 0, 50*Time.deltaTime);

        // The x offset grows by 0.04 per second and is never wrapped.
        postTexture.x = postTexture.x + Time.deltaTime * 0.04f;
        mt.mainTextureOffset = postTexture;
       
    }
}
