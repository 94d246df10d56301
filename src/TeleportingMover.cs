/*
 * Moves the object through the path's points in turn, wrapping past either end, but advances its
 * timer by the level's gameplay delta so its timing follows the level's clock rather than real
 * frame time.
 */
using System;
using UnityEngine;

namespace TapBounce
{
    [Serializable]
    public class TeleportingMover : MonoBehaviour
    {
        public PathInWorld pathToFollow;
        public int currentStartPoint;
        private int currentDestinationPoint;
        public ChangeCurve movementCurve;
        public int[] pointToTeleportTo;
        private float t;
        private float ratio;
        public int direction = 1;
        private void Start()
        {
            currentDestinationPoint = currentStartPoint + direction;
            currentDestinationPoint %= pathToFollow.pathPoints.Length;
            if (currentDestinationPoint < 0)
            {
                currentDestinationPoint = pathToFollow.pathPoints.Length - 1;
            }
        }
            private void Update()
        {
            
            t += JumpingLevel.GamePlayDeltaTime;
            ratio = t / movementCurve.Lenght;
            // Ratio runs from 0 toward 1 over one curve length; the curve's value at that ratio,
            // not the ratio itself, sets how far along the segment the object sits.
            transform.position = Vector3.Lerp(pathToFollow.pathPoints[currentStartPoint], pathToFollow.pathPoints[currentDestinationPoint], movementCurve.AnimationCurve.Evaluate(ratio));
            if (t > movementCurve.Lenght)
            {
                t -= movementCurve.Lenght;
                currentStartPoint = currentDestinationPoint;
                // From the last of four points going forward, (3 + 1) % 4 gives 0, so the route
                // loops back to its first point.
                currentDestinationPoint = (currentDestinationPoint + direction) % pathToFollow.pathPoints.Length;
                if (currentDestinationPoint < 0)
                {
                    currentDestinationPoint = pathToFollow.pathPoints.Length - 1;
                }
            }
        }
    }

}
