/*
 * Runs the boss's death phase: on entry it sends the camera's top wall to a destination along a
 * curve, then after LengthOfDeath seconds of ticks it advances the boss to its next state.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TapBounce
{
    public class BossDeathState : BossMonsterState
    {
        float t;
        public float LengthOfDeath;
        public ChangeCurve CameraMovementCurve;
        public Transform CameraTopPointDestination;

        public UnityEvent changedToThisStateEvent;

        public override void MoveToState(BossMonster monster)
        {
            base.MoveToState(monster);
            // Restarting the timer on entry lets the state run its full duration each time it is
            // entered.
            t = 0;
            monster._cameraTopWall.MoveToPosition(CameraMovementCurve, CameraTopPointDestination.position);
        }
        public override void ResetState()
        {
            base.ResetState();
            t = 0;
        }
        public override void Tick(float deltaTime)
        {
            base.Tick(deltaTime);
            t += deltaTime;
            if (t >= LengthOfDeath)
            {
                monster.NextState();
            }
        }
    }
}
