/*
 * Draws an ellipse on the attached LineRenderer in local space, in the editor as well as in play.
 * Call CreatePoints again after changing segments or radii.
 */
using UnityEngine;

namespace TapBounce
{
    [ExecuteInEditMode]
    public class Circle : MonoBehaviour
    {

        public int segments;
        public float xradius;
        public float yradius;
        LineRenderer line;

        public void Start()
        {
            line = gameObject.GetComponent<LineRenderer>();

            line.useWorldSpace = false;
            CreatePoints();
        }



        public void CreatePoints()
        {
            if (line == null)
            {
                line = gameObject.GetComponent<LineRenderer>();
            }
            line.positionCount = (segments + 1);
            float x;
            float y;
            float z = 0f;

            // Points start 20 degrees clockwise from the top (x uses sine, y uses cosine) and step
            // by 360/segments. Using segments+1 points makes the last repeat the first, which
            // closes the loop; segments 4 gives 20, 110, 200, 290 and 380 degrees.
            float angle = 20f;

            for (int i = 0; i < (segments + 1); i++)
            {
                x = Mathf.Sin(Mathf.Deg2Rad * angle) * xradius;
                y = Mathf.Cos(Mathf.Deg2Rad * angle) * yradius;

                line.SetPosition(i, new Vector3(x, y, z));

                angle += (360f / segments);
            }
        }

    }
}
