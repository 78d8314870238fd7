/*
 * Lays out a closed ellipse of local-space points on the attached LineRenderer, which must be
 * present when Start runs.
 */
using UnityEngine;

public class CircleLineRenderer : MonoBehaviour {

    public int segments;
    public float xradius;
    public float yradius;
    LineRenderer line;
    // Use this for initialization
    void Start ()
    {
        line = gameObject.GetComponent<LineRenderer>();
        line.positionCount = segments + 1;
        line.useWorldSpace = false;
        CreatePoints();
    }

    void CreatePoints()
    {
        float x;
        float y;
        float z = 0f;

        float angle = 20f;

        for (int i = 0; i < (segments + 1); i++)
        {
            x = Mathf.Sin(Mathf.Deg2Rad * angle) * xradius;
            y = Mathf.Cos(Mathf.Deg2Rad * angle) * yradius;

            line.SetPosition (i, new Vector3(x,y,z) );

            // Angles step by 360/segments from 20 degrees, so the extra last point repeats the
            // first: with 4 segments the angles are 20, 110, 200, 290 and 380.
            angle += (360f / segments);
        }
    }
}
