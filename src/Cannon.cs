/*
 * Fires pooled missiles on a timer that is driven by the animator. Update waits until
 * nextFiringTime and plays the CannonLaunch animation. It schedules the next shot only after the
 * animator is back in Idle, so the real period is firingInterval plus the animation's length. Fire
 * is a separate step: it takes an inactive missile from the set built in Start and launches it
 * along firingPoint.up. Launch starts a shot on demand.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace TapBounce
{
    public class Cannon : MonoBehaviour
    {
        public float firingInterval;
        public float speed;
        public float startTime;

        public Transform firingPoint;
        public float firingSpeed = 1;
        public Missile missilePrefab;

        [HideInInspector] public Missile[] missileObjects;

        public int missileAmount;

        protected Animator animator;

        public float launchingTime;

        public UnityEvent launchingEvent;

        public bool FireBySelf = true;

        int currentMissileIndex;

        protected float nextFiringTime;

        protected float extraTime;
        protected bool firing;

        protected virtual void Start()
        {
            animator = GetComponent<Animator>();

            // The first shot comes after firingInterval plus startTime, e.g. 2 + 0.5 gives a shot
            // 2.5 s after Start.
            nextFiringTime = Time.time + firingInterval + startTime;

            animator.SetFloat("FiringSpeed", firingSpeed);

            missileObjects = new Missile[missileAmount];

            for (int i = 0; i < missileAmount; i++)
            {
                missileObjects[i] = UnityEngine.Object.Instantiate(missilePrefab);
                missileObjects[i].gameObject.SetActive(false);
            }

            // With FireBySelf off, Unity stops calling Update, so shots only start through outside
            // calls.
            this.enabled = FireBySelf;
        }


        /// <summary>
        /// Round-robin pick: step the index once, then scan every slot from there for an inactive
        /// missile. With 3 missiles and index 2 it checks 0, 1 and 2 in turn, and it returns null
        /// when all are in flight.
        /// </summary>
        public Missile FetchMissile()
        {
            currentMissileIndex++;

            currentMissileIndex %= missileObjects.Length;

            for (int i = 0; i < missileObjects.Length; i++)
            {
                int nextMissileIndex = (currentMissileIndex + i) % missileObjects.Length;

                if (!missileObjects[nextMissileIndex].isActiveAndEnabled)
                {
                    currentMissileIndex = nextMissileIndex;
                    return missileObjects[nextMissileIndex];
                }

            }

            return null;
        }


        public virtual void Fire()
        {
            Missile missile = FetchMissile();

            // The event fires even when the pool is exhausted and no missile leaves.
            launchingEvent.Invoke();

            if (missile != null)
            {
                missile.gameObject.SetActive(true);
                missile.transform.position = firingPoint.position;
                missile.Launch(firingPoint.up * speed);
            }
        }

        public void Launch()
        {
            extraTime = nextFiringTime - Time.time;
            firing = true;
            animator.Play("CannonLaunch");
        }

        protected virtual void Update()
        {

            if (firing)
            {
                if (animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                {
                    // Timing restarts from the end of the animation, not from its start.
                    nextFiringTime = Time.time + firingInterval;
                    firing = false;
                }
            }
            else
            {
                if (nextFiringTime <= Time.time)
                {
                    extraTime = nextFiringTime - Time.time;
                    firing = true;
                    animator.Play("CannonLaunch");
                }
            }
        }

        void OnDrawGizmosSelected()
        {
            Animator animator = GetComponent<Animator>();

            if (animator != null)
            {
                // Editor-only readout: the first clip's length over the playback speed, e.g. a 1 s
                // clip at firingSpeed 2 gives 0.5.
                launchingTime = animator.runtimeAnimatorController.animationClips[0].length / firingSpeed;
            }
        }

    }
}
