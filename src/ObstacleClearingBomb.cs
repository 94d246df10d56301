/*
 * Acts as a pickup: when the player overlaps it, it destroys every DestroyableObject whose
 * collider lies within effectRadius on the masked layers, fires its event, shakes the camera and
 * hides itself.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TapBounce
{
    public class ObstacleClearingBomb : OverlappingObject
    {
        public UnityEvent overlapEvent;
        public float effectRadius;
        public LayerMask mask;
        public ScreenShakeInfo info;
        public override bool PlayerOverLapsWithThis()
        {
            var hitCollider = Physics2D.OverlapCircleAll(transform.position, effectRadius, mask);
            foreach (var item in hitCollider)
            {
                // The component must sit on the same object as the hit collider; colliders without
                // one are skipped.
                DestroyableObject destroyable = item.GetComponent<DestroyableObject>();
                if (destroyable != null)
                {
                    destroyable.DestroyThis();
                }
            }
            overlapEvent.Invoke();
            JumpingLevel._currentLevel._camera.AddScreenShake(info);
            gameObject.SetActive(false);
            return false;
        }

        void Start()
        {

        }
        private void OnDrawGizmosSelected()
        {

            Color color = Color.red;
            color.a = 0.2f;
            Gizmos.color = color;
            // Shows the blast radius in the editor while the bomb is selected.
            Gizmos.DrawSphere(transform.position, effectRadius);
        }
    }
}
