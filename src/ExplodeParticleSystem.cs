/*
 * Blows the live particles away from a point. Explode fires explosionEvent, then gives each
 * particle a velocity along its offset from the point, scaled by one random factor between
 * minExplosionSpeed and maxEplosionSpeed, and stops emission. The overload without arguments uses
 * the origin.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TapBounce{
public class ExplodeParticleSystem : MonoBehaviour
{
    private ParticleSystem attachedSystem;
    private ParticleSystem.Particle[] particles;

    public float maxEplosionSpeed;
    public float minExplosionSpeed;

    public UnityEvent explosionEvent;

    private void Start()
    {
        attachedSystem = GetComponent<ParticleSystem>();
        particles = new ParticleSystem.Particle[attachedSystem.main.maxParticles];
    }

    public void Explode(Vector3 point)
    {
        explosionEvent.Invoke();
        int numOfParticles = attachedSystem.GetParticles(particles);
        for(int i = 0; i < numOfParticles; i++)
        {
            // Speed grows with distance because the offset is not normalized; a particle sitting
            // at the point itself gets zero velocity.
            particles[i].velocity = (particles[i].position - point) * Random.Range(minExplosionSpeed, maxEplosionSpeed);
        }
        attachedSystem.SetParticles(particles, numOfParticles);
        attachedSystem.Stop();
    }

    public void Explode()
    {
        Explode(Vector3.zero);
    }
}
}
