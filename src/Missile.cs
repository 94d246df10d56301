/*
 * Straight-moving projectile reused from a cannon's pool. Launch sets its velocity and lifetime,
 * and Update moves it each frame and tests for hits. Die plays an impact effect and deactivates
 * the missile, which makes it selectable by FetchMissile again.
 */
using System;
using UnityEngine;

namespace TapBounce
{
    public class Missile : MonoBehaviour
    {
        protected Vector3 velocity;

        public ContactFilter2D contractFilter;

        public Collider2D HurtCollider;

        public float maxLifeTime;

        protected Collider2D[] hurtCastResults = new Collider2D[10];

        protected Transform _thisTransform;

        protected float deathTime;

        protected Vector3 previousPosition;
        protected Vector3 targetPosition;

        RaycastHit2D tunnelingQueryResult;

        public ParticleSystemID impactParticleID;
        protected ParticleSystem impactParticle;

        void Awake()
        {
            // Each missile keeps its own copy of the impact particle, so impacts from several
            // missiles can play at once.
            impactParticle = UnityEngine.Object.Instantiate(JumpingLevel._currentLevel.levelParticleSystemPool.RequestParticleSystem(impactParticleID));
        }

        public virtual void Launch(Vector2 startVelocity, float startTime = 0)
        {
            velocity = startVelocity;

            _thisTransform = GetComponent<Transform>();
            // startTime moves the spawn point ahead as if the missile had already flown that long,
            // e.g. velocity (0,10) and 0.1 s puts it 1 unit ahead.
            _thisTransform.position += velocity * startTime;
            deathTime = Time.time + maxLifeTime;
        }

        protected virtual void Update()
        {
            previousPosition = transform.position;
            targetPosition = previousPosition + velocity * JumpingLevel.GamePlayDeltaTime;

            transform.position = targetPosition;

            if (Time.time > deathTime)
            {
                Die();
            }
            else
            {
                CheckForHurtColliders();
            }
        }

        public void CheckForHurtColliders()
        {
            // The linecast over this frame's path catches thin colliders the missile would
            // otherwise jump past at high speed. The missile is snapped to the hit point so the
            // impact shows where it struck.
            tunnelingQueryResult = Physics2D.Linecast(previousPosition, targetPosition, contractFilter.layerMask);

            if (tunnelingQueryResult)
            {
                transform.position = tunnelingQueryResult.point;
                Die();

                return;
            }

            // Any overlap that passes the filter kills it; only whether the count is above zero
            // matters.
            int amount = HurtCollider.OverlapCollider(contractFilter, hurtCastResults);

            if (amount > 0)
            {
                Die();
            }
        }

        public virtual void Die()
        {

            impactParticle.transform.position = transform.position;
            impactParticle.Play();

            gameObject.SetActive(false);
        }
    }
}
