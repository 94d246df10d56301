/*
 * Missile that steers toward the player and speeds up over time, with its own trail particles.
 * Update does not take the base straight-line step; it turns the up axis toward the player and
 * moves along it. Lifetime and hit testing still use the base checks. Missiles in flight die when
 * the player dies.
 */
using System;
using UnityEngine;

namespace TapBounce
{
    public class HomingMissile : Missile
    {
        public float turningRate;

        public float accelerationPerSecond;

        public float speed;

        float currentAcceleration;

        public ParticleSystem trailParticlePrefab;
        ParticleSystem trailParticle;

        Transform targetTransform;

        void Awake()
        {
            impactParticle = UnityEngine.Object.Instantiate(JumpingLevel._currentLevel.levelParticleSystemPool.RequestParticleSystem(impactParticleID));

            targetTransform = JumpingLevel._currentLevel.player.transform;

            trailParticle = Instantiate(trailParticlePrefab);

            JumpingLevel.PlayerDeath += ResetOnPlayerDeath;
        }

        private void OnDestroy()
        {
            JumpingLevel.PlayerDeath -= ResetOnPlayerDeath;
        }

        public override void Launch(Vector2 startVelocity, float startTime = 0)
        {
            velocity = startVelocity;

            speed = startVelocity.magnitude;
            currentAcceleration = 0;

            _thisTransform = GetComponent<Transform>();
            // Faces the launch direction, so steering starts from it.
            _thisTransform.up = velocity;
            _thisTransform.position += velocity * startTime;

            deathTime = Time.time + maxLifeTime;

            trailParticle.Play();
        }

        public void ResetOnPlayerDeath()
        {
            // Only missiles in flight die, so idle pool entries play no impact.
            if (gameObject.activeInHierarchy)
            {
                Die();
            }
        }

        protected override void Update()
        {
            currentAcceleration += Time.deltaTime * accelerationPerSecond;

            // RotateTowards takes its step in radians, so turningRate is radians per second. The
            // result is used only as a direction, because setting up normalises it.
            Vector2 newSpeed = Vector3.RotateTowards(transform.up, targetTransform.position - this.transform.position, turningRate * Time.deltaTime, 360 /*dont limit in a certain value*/);

            transform.up = newSpeed;

            // Speed grows linearly, e.g. speed 5 and accelerationPerSecond 2 give 8 units per
            // second after 1.5 s.
            previousPosition = _thisTransform.position;
            _thisTransform.position += transform.up * (speed + currentAcceleration) * Time.deltaTime;
            targetPosition = _thisTransform.position;

            trailParticle.transform.position = _thisTransform.position;

            if (Time.time > deathTime)
            {
                Die();
            }
            else
            {
                CheckForHurtColliders();
            }
        }

        public override void Die()
        {
            base.Die();
            // Stops emitting only, so the trail already drawn fades out.
            trailParticle.Stop(true, ParticleSystemStopBehavior.StopEmitting);
        }


    }
}
