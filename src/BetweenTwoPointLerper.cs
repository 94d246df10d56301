/*
 * Moves the object back and forth between its start position and targetTransform's position, eased
 * by movementCurve; both positions are read once in Awake.
 */
using UnityEngine;

namespace TapBounce
{
    public class BetweenTwoPointLerper : MonoBehaviour
    {
        public Transform targetTransform;

        protected Vector3 startPoint;
        protected Vector3 targetPosition;

        protected Transform thisTransform;

        public AnimationCurve movementCurve;

        public float movementLength;

        public float startTime;

        protected float time;

        protected virtual void Awake()
        {
            thisTransform = GetComponent<Transform>();

            targetPosition = targetTransform.position;
            startPoint = thisTransform.position;

            time = startTime;
        }

        protected virtual void Update()
        {
            time += JumpingLevel.GamePlayDeltaTime;

            // PingPong runs time up to movementLength and back, so one round trip takes twice
            // movementLength. A startTime equal to movementLength starts at the curve's end point.
            // movementLength must be above zero.
            thisTransform.position = Vector3.Lerp(startPoint, targetPosition, movementCurve.Evaluate(Mathf.PingPong(time, movementLength) / movementLength));
        }

        void OnDrawGizmos()
        {
            var attachedCollider = gameObject.GetComponentInChildren<Collider2D>();

            if (targetTransform != null && attachedCollider != null)
            {
                Color cubeColor = Color.green;
                cubeColor.a = 0.5f;
                Gizmos.color = cubeColor;
                // Translucent cube showing where the collider will be at the target.
                Gizmos.DrawCube(targetTransform.position, attachedCollider.bounds.size);
            }
        }
    }
}
