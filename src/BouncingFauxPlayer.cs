/*
 * Bounces a decoration on a loop between its start and jumpingPoint along a curve, and at each
 * landing plays impact particles and squashes its scale.
 */
using UnityEngine;

namespace TapBounce
{
    public class BouncingFauxPlayer : MonoBehaviour
    {
        public Transform jumpingPoint;
        Vector3 jumpingPosition;
        public ChangeCurve jumpingCurve;
        Vector3 startPoint;
        public ParticleSystem impactParticles;

        private float t;
        public float startT;
        public Vector2ChangeCurve jumpingSquishCurve;
        public Vector3 jumpingSquishSize;
        Coroutine JumpingSquishCoroutine;
        Vector3 startSize;
        
        void Start()
        {

            startPoint = transform.localPosition;
            jumpingPosition = jumpingPoint.localPosition;
            // startT is a phase fraction: with startT 0.5 and a 1.2 second curve, the bounce
            // starts 0.6 seconds in, so copies can bounce out of step.
            t = startT * jumpingCurve.Lenght;
            startSize = transform.localScale;
            // Turns the inspector multiplier into an absolute size, so a scale of 2 with
            // multiplier 0.5 squashes to 1 on that axis.
            jumpingSquishSize = new Vector3(transform.localScale.x * jumpingSquishSize.x, transform.localScale.y *jumpingSquishSize.y,1);
        }

        // Update is called once per frame
        void Update()
        {
            t += Time.deltaTime;
            transform.localPosition = Vector3.Lerp(startPoint, jumpingPosition, jumpingCurve.AnimationCurve.Evaluate(t / jumpingCurve.Lenght));
            if (t / jumpingCurve.Lenght >= 1)
            {
                // Subtracting the length instead of zeroing keeps the overshoot, so later loops
                // stay on time.
                t -= jumpingCurve.Lenght;
                impactParticles.Play();
                if (JumpingSquishCoroutine != null)
                {
                    // Stopping an unfinished squish first keeps two coroutines from fighting over
                    // the scale.
                    StopCoroutine(JumpingSquishCoroutine);
                }
                JumpingSquishCoroutine  = StartCoroutine(StaticCoroutines.SquishSize(this.transform, startSize, jumpingSquishSize, jumpingSquishCurve.Lenght, jumpingSquishCurve, null));
            }
        }
    }
}
