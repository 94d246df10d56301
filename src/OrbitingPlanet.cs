/*
 * Describes a planet to orbit: its radius taken from the collider, the angle of a point around its
 * centre, and a camera move onto it when orbiting starts.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TapBounce
{
    [RequireComponent(typeof(CircleCollider2D))]
    public class OrbitingPlanet : MonoBehaviour
    {
        public float Radius;
        public Transform CentralTransform;
        public Transform CameraPoint;
        
        private void Awake()
        {
            // Multiplies the collider radius by the centre's x scale and adds a small margin:
            // radius 0.5 with scale 4 gives 2.01.
            Radius = GetComponent<CircleCollider2D>().radius* CentralTransform.localScale.x + 0.01f;
        }
        public float GetAngleFromPoint(Vector2 hitPoint)
        {
            Vector2 relativePoint = hitPoint - (Vector2)CentralTransform.position;
            float angle = Mathf.Atan2(relativePoint.y, relativePoint.x);
            // Returns degrees from -180 to 180, zero along +x, increasing counterclockwise.
            return angle * Mathf.Rad2Deg;
        }
        public void OrbitTick(float deltaTime, float degrees)
        {

        }

        public void StartOrbitingThisPlanet()
        {
            Transform transformToMoveCameraTo = CentralTransform;
            if (CameraPoint != null)
            {
                transformToMoveCameraTo = CameraPoint;
            }
            Level.CurrentLevel.levelCamera.SmoothToPoint(0.90000004f, transformToMoveCameraTo);
        }
    }
}
