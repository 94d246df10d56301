/*
 * Clamps an angle to the arc running from min to max, with all three values wrapped into [0, 360).
 */
using UnityEngine;

namespace TapBounce {
    public static class Utilities {
        /// <summary>
        /// An angle stays only if it lies within the half-turn after min and within the half-turn
        /// before max; otherwise it becomes that bound. The result is wrapped, so ClampAngle(-30,
        /// -45, 45) returns 330, and ClampAngle(60, -45, 45) returns 45.
        /// </summary>
        public static float ClampAngle(float angle, float min, float max) {
            angle = Mathf.Repeat(angle, 360);
            min = Mathf.Repeat(min, 360);
            max = Mathf.Repeat(max, 360);
            bool inverse = false;
            float tmin = min;
            float tangle = angle;
            if (min > 180) {
                inverse = !inverse;
                tmin -= 180;
            }
            if (angle > 180) {
                inverse = !inverse;
                tangle -= 180;
            }
            bool result = !inverse ? tangle > tmin : tangle < tmin;
            if (!result)
                angle = min;

            inverse = false;
            tangle = angle;
            float tmax = max;
            if (angle > 180) {
                inverse = !inverse;
                tangle -= 180;
            }
            if (max > 180) {
                inverse = !inverse;
                tmax -= 180;
            }

            result = !inverse ? tangle < tmax : tangle > tmax;
            if (!result)
                angle = max;
            return angle;
        }
    }
}
