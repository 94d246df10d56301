/*
 * Turns the object so its up axis follows the player at a limited turn rate, inside an allowed
 * range of angles. Angles are degrees from the +x axis, normalised to 0–360, and minRotation and
 * maxRotation use the same space. Update is public so another component can drive it when
 * UpdateSelf is false and Unity doesn't call it.
 */
using UnityEngine;

namespace TapBounce
{
    public class TargetingCannon : MonoBehaviour
    {
        public float rotationChangeSpeed;

        public float activationRadius;

        float startRotation;
        float currentRotation;

        public float minRotation;
        public float maxRotation;

        Quaternion targetRotation;

        bool playerIsInSight;

        public float rotationNow;

        Transform playerTransform;

        public bool UpdateSelf = true;

        void Start()
        {
            playerTransform = JumpingLevel._currentLevel.player.transform;

            currentRotation = DetermineDirectionVectorAngle(transform.up);

            this.enabled = UpdateSelf;
        }

        public void Update()
        {
            Vector2 direction = playerTransform.position - transform.position;

            float directionAngle = DetermineDirectionVectorAngle(direction);

            // The clamp compares plain numbers, so give the allowed arc with minRotation below
            // maxRotation inside 0–360; a player straight below reads as 270.
            if (directionAngle <= minRotation)
            {
                directionAngle = minRotation;
            }
            else if (directionAngle >= maxRotation)
            {
                directionAngle = maxRotation;
            }

            // Turns at most rotationChangeSpeed times GamePlayDeltaTime degrees this frame, the
            // shorter way round the circle.
            currentRotation = Mathf.MoveTowardsAngle(currentRotation, directionAngle, JumpingLevel.GamePlayDeltaTime * rotationChangeSpeed);


            transform.up = DetermineDirectionVectorThroughAngle(currentRotation);
        }


        Vector2 DetermineDirectionVectorThroughAngle(float angle)
        {
            float xD = Mathf.Cos(angle * Mathf.Deg2Rad);
            float yD = Mathf.Sin(angle * Mathf.Deg2Rad);
            return new Vector2(xD, yD);
        }

        float DetermineDirectionVectorAngle(Vector2 vector)
        {
            float rotation = Mathf.Atan2(vector.y, vector.x) * Mathf.Rad2Deg;

            if (rotation < 0)
            {
                rotation += 360;
            }

            return rotation;
        }

        void OnDrawGizmos()
        {
            // Editor readout of the current aim angle.
            rotationNow = DetermineDirectionVectorAngle(transform.up);
        }
    }
}
