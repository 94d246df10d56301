/*
 * Sets the object's world position each frame to the point at angle on an ellipse centred on the
 * origin; nothing here changes angle.
 */
using UnityEngine;
/// <summary>
/// Places the object on an ellipse at the given angle (in radians), using the polar form
/// r = a*b/Sqrt((b*cos(angle))^2 + (a*sin(angle))^2), where a is semiMajorAxe and b is semiMinorAxe.
/// </summary>
public class EllipseMover : MonoBehaviour
{
    public float angle;
    public float semiMinorAxe;
    public float semiMajorAxe;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pos = Vector3.zero;
        // With semiMajorAxe 2 and semiMinorAxe 1, angle 0 gives radius 2 and the point (2, 0), and
        // angle pi/2 gives radius 1 and the point (0, 1).
        float currentRadius = semiMajorAxe * semiMinorAxe/ Mathf.Sqrt(Mathf.Pow(semiMinorAxe*Mathf.Cos(angle), 2) + Mathf.Pow(semiMajorAxe*Mathf.Sin(angle), 2));
        pos.x = currentRadius * Mathf.Cos(angle);
        pos.y = currentRadius * Mathf.Sin(angle);
        transform.position = pos;
    }

}
