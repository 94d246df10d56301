/*
 * Keeps the camera at a set radius from orbitPoint at the player's angles, plus an offset, and
 * turns it so its up points from the centre toward the player.
 */
using UnityEngine;
namespace TapBounce
{
    public class OrbitingShooterCamera : MonoBehaviour
    {
        public Vector3 offSet;

        SphericalCoordinates coordinates;

        public Transform orbitPoint;
        public OrbitingShooterPlayer debugPlayer;
        public float radius;
        // Start is called before the first frame update
        void Start()
        {
            coordinates = new SphericalCoordinates(transform.position - orbitPoint.position,0.1f, 2000,0,Mathf.PI * 2,0,Mathf.PI * 2);
        }

        
        /// <summary>
        /// Runs in LateUpdate so it reads the angles the player set in its Update this frame.
        /// </summary>
        void LateUpdate()
        {
            coordinates.SetRadius(radius);
            coordinates.SetRotation(debugPlayer.polarCoordinates.polar, debugPlayer.polarCoordinates.elevation);
            transform.position = orbitPoint.position + coordinates.toCartesian+offSet;
            transform.up = debugPlayer.transform.position - orbitPoint.position;
        }
    }
}
