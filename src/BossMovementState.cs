/*
 * Moves the boss from where it stood on entry to targetPosition along a curve, then advances to
 * the next state once the curve's length has passed or the boss is killed.
 */
using UnityEngine;

namespace TapBounce
{
    public class BossMovementState : BossMonsterState
    {
        public ChangeCurve movementCurve;
        public Transform targetPosition;

        float t;
        Vector3 startLocation;
        public override void Die()
        {
            monster.NextState();
        }
        public override void MoveToState(BossMonster monster)
        {
            base.MoveToState(monster);
            startLocation = monster.transform.position;
            t = 0;
        }
        public override void ResetState()
        {
            base.ResetState();
        }

        public void DoneMoving()
        {
            monster.NextState();
        }

        public override void Tick(float deltaTime)
        {
            t += Time.deltaTime;

            // The unclamped lerp lets curve values above 1 or below 0 overshoot the path; with
            // length 2, at t 1 the curve is sampled at 0.5.
            monster.MoveToPlace(Vector3.LerpUnclamped(startLocation, targetPosition.position, movementCurve.AnimationCurve.Evaluate(t / movementCurve.Lenght)));

            if (t >= movementCurve.Lenght)
            {
                monster.NextState();
            }
        }


    }
}
