/*
 * Timer state machine that cycles through CoolDown, WarningTime and ActiveTime. It invokes
 * WarningEvent, ActivateEvent or StopEvent on each change, and skips WarningTime when its duration
 * is zero. Start puts the assigned FlippableObstacle into the pose of the starting state chosen in
 * the inspector. StartTime is a phase offset into that state. At most one transition happens per
 * frame.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TapBounce
{
    public class FlippingObstacle : MonoBehaviour
    {
        public float CooldownTime;
        public float ActiveTime;
        public float WarningTime;
        public float StartTime;

        float currentStateTime;

        public FlippableObstacle obstacle;

        public FlippingObstacleState currentstate;

        public UnityEvent WarningEvent;
        public UnityEvent ActivateEvent;
        public UnityEvent StopEvent;

        void Start()
        {

            // E.g. starting in CoolDown with CooldownTime 3 and StartTime 1, the first change
            // comes after 2 s.
            currentStateTime = StartTime;

            if (obstacle == null)
            {
                // Without an obstacle the timer and events still run; only the initial snap is
                // skipped.
                return;
            }

            switch (currentstate)
            {
                case FlippingObstacleState.CoolDown:
                    obstacle.InstantlyCoolDown();
                    break;
                case FlippingObstacleState.ActiveTime:
                    obstacle.InstantlyActivate();
                    break;
                case FlippingObstacleState.WarningTime:
                    obstacle.InstantlyWarn();
                    break;
                default:
                    break;
            }
        }

        void Update()
        {
            currentStateTime += JumpingLevel.GamePlayDeltaTime;


            switch (currentstate)
            {
                case FlippingObstacleState.CoolDown:
                    if (currentStateTime >= CooldownTime)
                    {
                        // Subtracting instead of zeroing carries the overshoot into the next
                        // state, e.g. 3.02 against 3 leaves 0.02, so the cycle doesn't drift.
                        currentStateTime -= CooldownTime;

                        // Only an exact zero skips the warning; any positive WarningTime gives at
                        // least one frame of warning.
                        if (WarningTime == 0)
                        {
                            currentstate = FlippingObstacleState.ActiveTime;
                            ActivateEvent.Invoke();
                        }
                        else
                        {
                            currentstate = FlippingObstacleState.WarningTime;
                            WarningEvent.Invoke();
                        }
                    }
                    break;
                case FlippingObstacleState.ActiveTime:
                    if (currentStateTime >= ActiveTime)
                    {
                        currentStateTime -= ActiveTime;

                        currentstate = FlippingObstacleState.CoolDown;
                        StopEvent.Invoke();
                    }
                    break;
                case FlippingObstacleState.WarningTime:
                    if (currentStateTime >= WarningTime)
                    {
                        currentStateTime -= WarningTime;

                        currentstate = FlippingObstacleState.ActiveTime;
                        ActivateEvent.Invoke();
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
