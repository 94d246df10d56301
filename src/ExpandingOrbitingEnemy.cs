/*
 * Obstacle flipped between a full state and a reduced one. ToMaxSize and ToMinSize each animate
 * both the object's scale and the orbit radius of its polar particles over one curve. Awake turns
 * the inspector values minSize and minRadius from fractions of the starting values into absolute
 * ones. InstantlyCoolDown snaps straight to the reduced state, and the other two instant states
 * leave it unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TapBounce
{
    public class ExpandingOrbitingEnemy : FlippableObstacle
    {
        public PolarParticleMovement polarParticles;

        Vector3 startSize;
        Vector3 maxSixe;

        public Vector3 minSize;

        float startRadius;

        public float minRadius;

        public ChangeCurve toMaxCurve;
        public ChangeCurve toMinCurve;

        void Awake()
        {
            startSize = this.transform.localScale;

            // Scaled per axis, e.g. scale (2,2,1) with minSize (0.5,0.5,1) gives (1,1,1).
            minSize = new Vector3(this.transform.localScale.x * minSize.x, this.transform.localScale.y * minSize.y, this.transform.localScale.z * minSize.z);

            startRadius = polarParticles.Radius;

            // E.g. a starting radius of 4 and minRadius 0.25 give an absolute minimum of 1.
            minRadius = minRadius * polarParticles.Radius;
        }

        public void ToMaxSize()
        {
            // Stopping first keeps an unfinished opposite transition from fighting this one.
            StopAllCoroutines();
            StartCoroutine(StaticCoroutines.ChangeSize(this.transform, startSize, toMaxCurve.Lenght, toMaxCurve.AnimationCurve));
            StartCoroutine(ChangeOrbitOnPolarParticles(polarParticles, startRadius, toMaxCurve.Lenght, toMaxCurve.AnimationCurve));
        }

        public void ToMinSize()
        {
            StopAllCoroutines();
            StartCoroutine(StaticCoroutines.ChangeSize(this.transform, minSize, toMinCurve.Lenght, toMinCurve.AnimationCurve));
            StartCoroutine(ChangeOrbitOnPolarParticles(polarParticles, minRadius, toMinCurve.Lenght, toMinCurve.AnimationCurve));
        }

        public override void InstantlyActivate()
        {

        }

        public override void InstantlyCoolDown()
        {
            polarParticles.Radius = minRadius;
            transform.localScale = minSize;
        }

        public override void InstantlyWarn()
        {

        }

        public IEnumerator ChangeOrbitOnPolarParticles(PolarParticleMovement movement, float newRadius, float lenght, AnimationCurve easing)
        {
            // Starting from the current radius lets an interrupted transition continue without a
            // jump. LerpUnclamped lets the curve overshoot, and the final assignment lands exactly
            // on newRadius, also when lenght is zero.
            float originalRadius = movement.Radius;

            float t = 0;

            while (t < lenght)
            {
                t += Time.deltaTime;

                movement.Radius = Mathf.LerpUnclamped(originalRadius, newRadius, easing.Evaluate(t / lenght));

                yield return null;
            }

            movement.Radius = newRadius;
            yield break;
        }
    }
}
