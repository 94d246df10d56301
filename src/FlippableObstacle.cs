/*
 * Contract for obstacles that FlippingObstacle snaps into its starting state.
 */
using UnityEngine;

namespace TapBounce
{
    public abstract class FlippableObstacle : MonoBehaviour
    {
        public abstract void InstantlyActivate();
        public abstract void InstantlyCoolDown();
        public abstract void InstantlyWarn();

    }
}
