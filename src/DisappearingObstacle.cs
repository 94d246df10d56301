/*
 * Obstacle that can shrink away and comes back after the player dies. Disappear turns the collider
 * off at once, stops the listed particle systems and shrinks the object to zero, then hides its
 * sprites when the shrink is done. ResetOnPlayerDeath undoes all of this and grows the object back
 * to the scale recorded in Start.
 */
using UnityEngine;

namespace TapBounce
{
    public class DisappearingObstacle : MonoBehaviour
    {
        public Collider2D obstacleCollider;
        public ChangeCurve sizeChangeCurve;

        Vector3 startSize;

        public ChangeCurve appearingCurve;

        SpriteRenderer[] spriteRenderers;
        public ParticleSystem[] systemsToStop;

        void Start()
        {
            JumpingLevel.PlayerDeath += ResetOnPlayerDeath;

            if (obstacleCollider == null)
            {
                obstacleCollider = GetComponent<Collider2D>();
            }

            startSize = this.transform.localScale;
            spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
        }

        private void OnDestroy()
        {
            JumpingLevel.PlayerDeath -= ResetOnPlayerDeath;
        }

        public void ResetOnPlayerDeath()
        {
            // Cancels a shrink still under way, so its DoneMinimizing callback can't hide the
            // sprites after the reset.
            StopAllCoroutines();
            obstacleCollider.enabled = true;

            foreach (var renderer in spriteRenderers)
            {
                renderer.enabled = true;
            }

            foreach (var particleSystem in systemsToStop)
            {
                particleSystem.Play();
            }

            StartCoroutine(StaticCoroutines.ChangeSize(transform, startSize, appearingCurve.Lenght, appearingCurve.AnimationCurve));
        }

        public void DoneMinimizing()
        {
            foreach (var renderer in spriteRenderers)
            {
                renderer.enabled = false;
            }
        }

        public void Disappear()
        {
            // The collider goes off before the shrink starts, so the player can pass through while
            // the obstacle is still visible.
            obstacleCollider.enabled = false;
            StartCoroutine(StaticCoroutines.ChangeSize(this.transform, Vector3.zero, sizeChangeCurve.Lenght, sizeChangeCurve.AnimationCurve, DoneMinimizing));

            foreach (var system in systemsToStop)
            {
                system.Stop();
            }
        }
    }

}
