/*
 * An obstacle whose overlap check always returns true, unlike the bombs, which return false.
 */
using UnityEngine;

namespace TapBounce
{
    public class StaticKillingObstacle : OverlappingObject
    {
        public override bool PlayerOverLapsWithThis()
        {

            return true;
        }

    }
}
