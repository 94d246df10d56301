/*
 * Chases the player while staying tethered. Each frame it steps toward the player at speed, then
 * its offset from chainPoint is clamped to radius and offSet is added.
 */
using UnityEngine;

namespace TapBounce
{
    public class ChainedEnemy : MonoBehaviour
    {

        public Transform chainPoint;
        public float speed;
        public float radius;

        public Vector3 offSet;

        Transform targetPoint;

        Vector2 distanceFromCenter;

        void Start()
        {
            targetPoint = JumpingLevel._currentLevel.player.transform;
        }

        void Update()
        {

            Vector2 directionFromPlayer = targetPoint.position - transform.position;

            transform.position += (Vector3)directionFromPlayer.normalized * speed * Time.deltaTime;

            distanceFromCenter = transform.position - chainPoint.position;

            // E.g. with radius 2 and the player 5 units to the right, it ends 2 units right of
            // chainPoint, before offSet.
            distanceFromCenter = Vector2.ClampMagnitude(distanceFromCenter, radius);

            transform.position = chainPoint.position + (Vector3)distanceFromCenter + offSet;
        }
    }
}
