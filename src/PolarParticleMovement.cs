/*
 * Overrides the position of each live particle every frame, also in edit mode, so the particles
 * orbit the origin. Each particle takes one of amountOfDirections fixed directions from its random
 * seed. That direction is turned further by RotationChangeCurve times RotationChangeAmount
 * degrees. The distance is MovementOnRadius times Radius. Both curves are sampled at remaining
 * lifetime divided by the curve's Lenght, wrapped into 0..1 with % 1. With prewarm on, Start
 * fast-forwards the system by RotationChangeCurve.Lenght.
 */
using UnityEngine;

namespace TapBounce{
    [ExecuteInEditMode]
    public class PolarParticleMovement : MonoBehaviour
    {
        protected ParticleSystem systemToEdit;
        public float Radius;
        public int amountOfDirections;
        protected float degreesBetweenDirections;
        public ChangeCurve MovementOnRadius;
        public ChangeCurve RotationChangeCurve;
        public float RotationChangeAmount = 360;
        public bool prewarm;

        protected Vector3 position;

        protected ParticleSystem.Particle[] particles;

        protected virtual void Start()
        {
            systemToEdit = GetComponent<ParticleSystem>();
            particles = new ParticleSystem.Particle[systemToEdit.main.maxParticles];
            degreesBetweenDirections = 360f / amountOfDirections;
            if(prewarm)
            {
                systemToEdit.Simulate(RotationChangeCurve.Lenght, true, false);
                systemToEdit.Play();
            }
        }

        protected virtual void Update()
        {
            // GetParticles is allocation free because we reuse the particles buffer between updates
            int numOfParticles = systemToEdit.GetParticles(particles);
            for (int i = 0; i < numOfParticles; i++)
            {
                float angle = (particles[i].randomSeed % amountOfDirections) * degreesBetweenDirections;

                angle += RotationChangeCurve.AnimationCurve.Evaluate((particles[i].remainingLifetime / RotationChangeCurve.Lenght)%1) * RotationChangeAmount;

                float particleRadius = MovementOnRadius.AnimationCurve.Evaluate((particles[i].remainingLifetime / MovementOnRadius.Lenght) %1) * Radius;

                // Sine goes to x and cosine to y, so angle 0 points along +y and larger angles
                // turn clockwise.
                position.x = Mathf.Sin(Mathf.Deg2Rad * angle) * particleRadius ;
                position.y = Mathf.Cos(Mathf.Deg2Rad * angle) * particleRadius ;

                particles[i].position = position;
            }

            systemToEdit.SetParticles(particles, numOfParticles);
        }
    }
}
