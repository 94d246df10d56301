/*
 * Moves the object through the path's points in turn, wrapping past either end; Start picks the
 * first target and Update eases along each segment by real frame time through the curve.
 */
using System;
using UnityEngine;

namespace TapBounce
{
    [Serializable]
    public class Patroller : MonoBehaviour
    {
        public PathInWorld pathToFollow;
        public int currentStartPoint;
        private int currentDestinationPoint;
        public ChangeCurve movementCurve;
        private float t;
        private float ratio;
        public int direction = 1;

        private void Start()
        {
            currentDestinationPoint = currentStartPoint + direction;
            currentDestinationPoint %= pathToFollow.pathPoints.Length;
            // C# % keeps the sign, so with four points, start 0 and direction -1, -1 % 4 is -1 and
            // becomes 3.
            if (currentDestinationPoint < 0)
            {
                currentDestinationPoint = pathToFollow.pathPoints.Length - 1;
            }
        }
            private void Update()
        {
            
            t += Time.deltaTime;
            ratio = t / movementCurve.Lenght;
            transform.position = Vector3.Lerp(pathToFollow.pathPoints[currentStartPoint], pathToFollow.pathPoints[currentDestinationPoint], movementCurve.AnimationCurve.Evaluate(ratio));
            if (t > movementCurve.Lenght)
            {
                // Subtracting rather than zeroing carries the overshoot into the next segment.
                t -= movementCurve.Lenght;
                currentStartPoint = currentDestinationPoint;
                currentDestinationPoint = (currentDestinationPoint + direction) % pathToFollow.pathPoints.Length;
                if (currentDestinationPoint < 0)
                {
                    currentDestinationPoint = pathToFollow.pathPoints.Length - 1;
                }
            }
        }
    }

}
