/*
 * Moves the object around center: horizontal input, scaled by speed and frame time, becomes a step
 * of the second angle of its spherical coordinates, and the object is placed at the resulting
 * point plus offset.
 */
using UnityEngine;

namespace TapBounce
{
    public class OrbitingShooterPlayer : MonoBehaviour
    {

        public Transform center;
        public SphericalCoordinates polarCoordinates;
        public Vector3 offSet;
        public float speed;
        void Start()
        {
            polarCoordinates = new SphericalCoordinates(transform.position - center.position,0.1f, 20000, 0, 10, 0, Mathf.PI * 2);
        }

        // Update is called once per frame
        void Update()
        {
            var inputX = Input.GetAxisRaw("Horizontal");
            polarCoordinates.Rotate(0, inputX * Time.deltaTime* speed);       
            transform.position =polarCoordinates.toCartesian +center.position+offSet;

        }
    }
}
