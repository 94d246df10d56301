/*
 * Ends every particle that reaches the floor's height, also in edit mode. Each such particle is
 * pinned to floor.localPosition.y and its lifetime is set to zero. impactParticles is then moved
 * to that spot and played.
 */
using UnityEngine;

namespace TapBounce
{
    [ExecuteInEditMode]
    public class ParticleKillDistance : MonoBehaviour
    {
        protected ParticleSystem systemToEdit;
        public Transform floor;
        public ParticleSystem impactParticles;
        protected ParticleSystem.Particle[] particles;

        protected virtual void Start()
        {
            systemToEdit = GetComponent<ParticleSystem>();
            particles = new ParticleSystem.Particle[systemToEdit.main.maxParticles];
        }

        protected virtual void Update()
        {
            // GetParticles is allocation free because we reuse the particles buffer between updates
            int numOfParticles = systemToEdit.GetParticles(particles);
            for (int i = 0; i < numOfParticles; i++)
            {
                // A particle counts as a hit once its y is at or above the floor's local y; when
                // several hit in one frame, impactParticles ends up at the last one's position.
                if (particles[i].position.y >= floor.localPosition.y)
                {
                    particles[i].position = new Vector3(particles[i].position.x, floor.localPosition.y, particles[i].position.z);
                    particles[i].remainingLifetime = 0;
                    impactParticles.transform.localPosition = particles[i].position;
                    impactParticles.Play();
                }
            }

            systemToEdit.SetParticles(particles, numOfParticles);
        }
    }
}
