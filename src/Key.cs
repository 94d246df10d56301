/*
 * Collectible key. When PlayerOverLapsWithThis runs, it invokes keyActivatedEvent, stops the
 * orbiting motion of its particles, explodes them and plays the collected sound. After the player
 * dies it restarts the orbit and the particle system. Start takes both helper components from
 * attachedParticleSystem's object.
 */
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using UnityEngine.Events;

namespace TapBounce
{
    public class Key : OverlappingObject
    {
        public UnityEvent keyActivatedEvent;

        Collider2D overlapCollider;

        public ParticleSystem attachedParticleSystem;
        public int StartEmitAmount;
        PolarParticleMovement polarParticleMovement;

        ExplodeParticleSystem explosionSystem;

        [EventRef]
        public string CollectedSFX;

        public override bool PlayerOverLapsWithThis()
        {
            // Invoked first, so listeners run before the effects.
            keyActivatedEvent?.Invoke();

            polarParticleMovement.enabled = false;

            explosionSystem.Explode(Vector3.zero);

            SoundStatics.PlayOneShotSound(CollectedSFX);

            return false;
        }

        void ResetAfterPlayerDeath()
        {
            polarParticleMovement.enabled = true;


            attachedParticleSystem.Play();
        }

        void Start()
        {
            polarParticleMovement = attachedParticleSystem.GetComponent<PolarParticleMovement>();
            explosionSystem = attachedParticleSystem.GetComponent<ExplodeParticleSystem>();

            // The starting particles are emitted once, up front.
            attachedParticleSystem.Emit(StartEmitAmount);
            overlapCollider = GetComponent<Collider2D>();

            JumpingLevel.PlayerDeath += ResetAfterPlayerDeath;
        }

        void OnDestroy()
        {
            JumpingLevel.PlayerDeath -= ResetAfterPlayerDeath;
        }


    }
}
