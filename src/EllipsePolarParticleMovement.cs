/*
 * A variant of the polar particle motion that stretches the path into an ellipse: the
 * MovementOnRadius curve value is scaled by Radius on x and by YRadius on y, instead of one radius
 * for both axes.
 */
using UnityEngine;

namespace TapBounce{
public class EllipsePolarParticleMovement : PolarParticleMovement
{
    public float YRadius;

    protected override void Update()
    {
        // GetParticles is allocation free because we reuse the particles buffer between updates
        int numOfParticles = systemToEdit.GetParticles(particles);
        for (int i = 0; i < numOfParticles; i++)
        {
            float angle = (particles[i].randomSeed % amountOfDirections) * degreesBetweenDirections;

            angle += RotationChangeCurve.AnimationCurve.Evaluate((particles[i].remainingLifetime / RotationChangeCurve.Lenght) % 1) * RotationChangeAmount;

            // The curve value is left unscaled here so each axis can apply its own radius; e.g. a
            // value of 0.5 with Radius 4 and YRadius 2 at angle 0 puts the particle at (0, 1).
            float particleRadius = MovementOnRadius.AnimationCurve.Evaluate((particles[i].remainingLifetime / MovementOnRadius.Lenght) % 1);

            position.x = Mathf.Sin(Mathf.Deg2Rad * angle) * particleRadius * Radius;
            position.y = Mathf.Cos(Mathf.Deg2Rad * angle) * particleRadius * YRadius;

            particles[i].position = position;
        }

        systemToEdit.SetParticles(particles, numOfParticles);
    }
}
}
