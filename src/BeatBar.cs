/*
 * Makes a bar jump up on each music beat and fall back under gravity, moving only on y between its
 * start and the maxHeight marker. Start subscribes to the beat and pause events and scales the
 * jump and gravity settings by the bar's travel, so bars of different heights move in proportion.
 * ReactToBeat sets a fresh upward speed and gravity, and Update integrates them each frame,
 * stopping at either end.
 */
using UnityEngine;

namespace TapBounce
{
    public class BeatBar : MonoBehaviour
    {
        public Transform maxHeight;
        Vector3 startPosition;
        Vector3 maxHeightPosition;

        public float beatJumpForcePerDistance;
        public float beatJumpVariancePerDistance;

        public float gravityPerDistance;
        public float gravityRandomnessPerDistance;

        public float beatJumpForce;
        public float beatJumpForceVariance;

        public float gravity;
        public float gravityRandomness;

        public float noiseScrollSpeed;

        public float ynoiceScrollSpeed;

        float currentSpeed;
        float currentGravity;

        float destinationY;

        Vector3 destinationPosition;

        // Use this for initialization
        void Start()
        {
            startPosition = transform.position;
            maxHeightPosition = maxHeight.position;

            BackGroundMusic.BeatEvent += ReactToBeat;

            destinationPosition = startPosition;
            destinationY = startPosition.y;

            // Each bar gets noise speeds between one and two times the set value, so bars sharing
            // a beat do not rise in step.
            noiseScrollSpeed += Random.value * noiseScrollSpeed;
            ynoiceScrollSpeed += Random.value * ynoiceScrollSpeed;

            JumpingLevel.GameIsPaused += Pause;

            // Per-distance settings are multiplied by the travel; for example, travel 4 and
            // beatJumpForcePerDistance 2 give a jump speed of 8 units per second.
            float beatHeightDistance = Mathf.Abs(transform.position.y - maxHeight.position.y);
            beatJumpForce = beatHeightDistance * beatJumpForcePerDistance;
            beatJumpForceVariance = beatHeightDistance * beatJumpVariancePerDistance;
            gravity = gravityPerDistance * beatHeightDistance;
            gravityRandomness = gravityRandomnessPerDistance * beatHeightDistance;
        }

        private void OnDestroy()
        {
            BackGroundMusic.BeatEvent -= ReactToBeat;
            JumpingLevel.GameIsPaused -= Pause;
        }

        void ReactToBeat()
        {
            if (!enabled)
            {
                return;
            }

            // PerlinNoise gives about 0 to 1, so the jump speed lies between beatJumpForce and
            // beatJumpForce plus the variance. Gravity gets up to gravityRandomness added.
            currentSpeed = beatJumpForce + (beatJumpForceVariance * Mathf.PerlinNoise(Time.time * noiseScrollSpeed, Time.time * ynoiceScrollSpeed));
            currentGravity = (gravity + gravityRandomness * Random.value);
        }

        /// <summary>
        /// The event's argument goes straight to enabled, so the bar runs while it is true, and
        /// beats are ignored while it is false.
        /// </summary>
        private void Pause(bool pause)
        {
            enabled = pause;
        }

        // Update is called once per frame
        void Update()
        {
            // Speed is applied before gravity alters it, so a beat's full jump speed acts on the
            // first frame.
            destinationY = destinationY + currentSpeed * Time.deltaTime;

            // Hitting either end zeroes the speed; only a negative gravity brings the bar back
            // down from the top.
            if (destinationY < startPosition.y)
            {
                destinationY = startPosition.y;
                currentSpeed = 0f;
            }
            else if (destinationY > maxHeightPosition.y)
            {
                destinationY = maxHeightPosition.y;
                currentSpeed = 0f;
            }

            destinationPosition.y = destinationY;

            transform.position = destinationPosition;

            currentSpeed += currentGravity * Time.deltaTime;
        }

        /// <summary>
        /// Draws lines one unit either side at the top and bottom edges the sprite would have at
        /// max height. It also refreshes the derived forces so the inspector shows values for the
        /// current height.
        /// </summary>
        private void OnDrawGizmosSelected()
        {
            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
            Bounds bound = spriteRenderer.bounds;
            Vector3 topPosition = new Vector3(maxHeightPosition.x, maxHeight.position.y + bound.extents.y, maxHeightPosition.z);
            Vector3 bottomPosition = topPosition;
            bottomPosition.y -= bound.size.y;
            Gizmos.DrawLine(topPosition + Vector3.right, topPosition + Vector3.left);
            Gizmos.DrawLine(bottomPosition + Vector3.right, bottomPosition + Vector3.left);

            float beatHeightDistance = Mathf.Abs(transform.position.y - maxHeight.position.y);
            beatJumpForce = beatHeightDistance * beatJumpForcePerDistance;
            beatJumpForceVariance = beatHeightDistance * beatJumpVariancePerDistance;
            gravity = gravityPerDistance * beatHeightDistance;
            gravityRandomness = gravityRandomnessPerDistance * beatHeightDistance;
        }
    }
}
