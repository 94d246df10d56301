/*
 * Squishes the object's scale whenever a tap lands on the chosen side of the screen, restarting
 * from the scale recorded in Start.
 */
using UnityEngine;

namespace TapBounce
{
    public class BounceOnTap : MonoBehaviour
    {

        Coroutine currentBounceCoroutine;

        public Vector2ChangeCurve pulseCurve;

        public Vector3 pulseSize;

        Vector3 startSize;

        public bool bounceWhenLeft;
        // Use this for initialization
        void Start()
        {
            startSize = transform.localScale;
        }

        // Update is called once per frame
        void Update()
        {
            if (MobileInput.InputGot)
            {
                // bounceWhenLeft picks the side: true reacts only to left taps, false only to taps
                // that are not on the left.
                if ((bounceWhenLeft && MobileInput.isInputLeft) || (!bounceWhenLeft && !MobileInput.isInputLeft))
                {
                    // Stopping the running squish first keeps two coroutines from writing the
                    // scale at once on quick repeat taps.
                    if (currentBounceCoroutine != null)
                    {
                        StopCoroutine(currentBounceCoroutine);
                    }

                    currentBounceCoroutine = StartCoroutine(StaticCoroutines.SquishSize(transform, startSize, pulseSize, pulseCurve.Lenght, pulseCurve, null));
                }
            }
        }
    }
}
