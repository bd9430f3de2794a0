/*
 * Moves the object back and forth along x between -2 and 2 at speed units per second.
 */
using UnityEngine;

public class demo : MonoBehaviour {
    public float speed=2;
    // Update is called once per frame
    void Update()
    {
        if (transform.position.x <= -2)
        {
            // Abs sets the direction whatever sign speed has, so crossing either bound turns the
            // object around.
            speed = Mathf.Abs(speed);
        }
        if(transform.position.x >= 2)
        {
            speed = -Mathf.Abs(speed);
        }

        transform.Translate(speed*Time.deltaTime, 0, 0);
    }
}
