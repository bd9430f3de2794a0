/*
 * Draws a LineRenderer as a two-point line between taget and taget1. After SetLight(true), it
 * instead draws a path through every object in Swing.Instance.swing, refreshed each frame.
 */
using UnityEngine;

public class lAZE : MonoBehaviour {
    public Transform taget;
    public Transform taget1;
    LineRenderer line;

    bool shootLight;
	// Use this for initialization
	void Start () {
         line = GetComponent<LineRenderer>();
        line.positionCount = 2;
	}
    public void SetLight(bool isLight)
    {
        if (isLight)
        {
            // Clearing the points leaves the line empty until Update fills it from the swing list.
            line.positionCount = 0;
            shootLight = true;
        }
        else
        {
            line.positionCount = 2;
            shootLight = false;
        }
    }
	// Update is called once per frame
	void Update () {
	    if(shootLight)
        {
            if (Swing.Instance.swing.Count != 0)
            {
                for (int i = 0; i < Swing.Instance.swing.Count; i++)
                {
                    // Resizes the line to the list length before each point is set, so indices up
                    // to Count - 1 are valid.
                    line.positionCount = Swing.Instance.swing.Count;
                    line.SetPosition(i, new Vector3(Swing.Instance.swing[i].transform.position.x, Swing.Instance.swing[i].transform.position.y, Swing.Instance.swing[i].transform.position.z));
                }
            }
        }
        else
        {
            // Each end takes its target's x and y, with z reduced by 1.
            line.SetPosition(0, new Vector3(taget.position.x, taget.position.y, taget.transform.position.z-1));
            line.SetPosition(1, new Vector3(taget1.position.x, taget1.position.y, taget1.transform.position.z - 1));
        }
	}
}
