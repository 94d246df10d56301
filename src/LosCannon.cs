/*
 * Cannon that aims and fires only while it has line of sight to the player. Each frame a linecast
 * against layerMask decides whether the attached TargetingCannon is stepped and whether the child
 * eye shakes. The base timing is repeated here, but a new shot starts only when nothing blocks the
 * line; a shot already under way still finishes.
 */
using UnityEngine;

namespace TapBounce
{
    public class LosCannon : Cannon
    {
        Transform targetTransform;
        public LayerMask layerMask;
        TargetingCannon targetingComponent;
        ShakingEye eye;

        protected override void Start()
        {
            base.Start();

            targetTransform = JumpingLevel._currentLevel.player.transform;
            targetingComponent = GetComponent<TargetingCannon>();
            eye = GetComponentInChildren<ShakingEye>();
        }

        protected override void Update()
        {
            RaycastHit2D queryResult = Physics2D.Linecast(transform.position, targetTransform.position, layerMask);

            if (queryResult)
            {
                eye.isShaking = false;
            }
            else
            {
                // Stepped from here instead of by Unity, so the barrel turns only while the player
                // is visible.
                targetingComponent.Update();
                eye.isShaking = true;
            }

            if (firing)
            {
                if (animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                {
                    nextFiringTime = Time.time + firingInterval;
                    firing = false;
                }
            }
            else
            {
                if (!queryResult)
                {
                    if (nextFiringTime <= Time.time)
                    {
                        extraTime = nextFiringTime - Time.time;
                        firing = true;
                        animator.Play("CannonLaunch");
                    }
                }
            }
        }
    }
}
