/*
 * Draws a two-point line from this object to the body its HingeJoint2D is connected to, updating
 * both ends every frame.
 */
using UnityEngine;

public class Line : MonoBehaviour
{
    Transform taget;
    private LineRenderer line;
    // Use this for initialization
    void Start()
    {
        line = GetComponent<LineRenderer>();
        line.positionCount = 2;
        // With no connected body at start, taget stays null and the line is never updated.
        if (GetComponent<HingeJoint2D>().connectedBody)
        {
            taget = GetComponent<HingeJoint2D>().connectedBody.gameObject.transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (taget)
        {
            line.SetPosition(0, transform.position);
            line.SetPosition(1, taget.transform.position);
        }
    }
}
