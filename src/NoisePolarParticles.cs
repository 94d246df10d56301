/*
 * Polar particle motion in which each particle gets its own fixed radius bump. Perlin noise,
 * sampled at a point taken from the particle's random seed, adds up to about NoiseRadiusAmount to
 * Radius. The MovementOnRadius curve then scales the result.
 */
using UnityEngine;

namespace TapBounce
{
    public class NoisePolarParticles : PolarParticleMovement
    {

        public Vector2 NoiseScrollSpeed;
        public float NoiseRadiusAmount;
        protected override void Update()
        {
            // GetParticles is allocation free because we reuse the particles buffer between updates
            int numOfParticles = systemToEdit.GetParticles(particles);
            for (int i = 0; i < numOfParticles; i++)
            {
                float angle = (particles[i].randomSeed % amountOfDirections) * degreesBetweenDirections;

                angle += RotationChangeCurve.AnimationCurve.Evaluate((particles[i].remainingLifetime / RotationChangeCurve.Lenght) % 1) * RotationChangeAmount;

                // The noise input is seed % 1000 / 100, so it lies in 0..9.99 and stays the same
                // for a particle's whole life; e.g. seed 12345 samples at 3.45 on both axes.
                float particleRadius = MovementOnRadius.AnimationCurve.Evaluate((particles[i].remainingLifetime / MovementOnRadius.Lenght) % 1) * 
                    (Radius + (Mathf.PerlinNoise(particles[i].randomSeed % 1000 / 100f, particles[i].randomSeed % 1000 / 100f) * NoiseRadiusAmount));
                

                position.x = Mathf.Sin(Mathf.Deg2Rad * angle) * particleRadius;
                position.y = Mathf.Cos(Mathf.Deg2Rad * angle) * particleRadius;

                particles[i].position = position;
            }

            systemToEdit.SetParticles(particles, numOfParticles);
        }

    }
}
