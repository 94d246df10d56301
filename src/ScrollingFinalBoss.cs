/*
 * A final boss that rises behind the player and drags the camera's top edge with it, then dies in
 * three steps: random small explosions over an area, a shrink of the graphics to nothing, and one
 * big explosion. Update keeps a destination that only moves up, Die disables that following, and
 * each death step starts the next through a callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace TapBounce
{
    public class ScrollingFinalBoss : MonoBehaviour
    {
        public Transform CameraTop;
        public Transform TopPositionToStopTo;
        Transform playerTransform;
        Vector3 startPosition;

        Vector3 currentDestinationPoint;
        public float distanceFromPlayer;
        public float smoothingTime;
        public float topSmoothingTime;


        public Vector2ChangeCurve DeathImplosionSizeChange;
        Vector3 smoothingVelocity;
        Vector3 TopDestinationPosition;

        Vector3 startSize;

        public ParticleSystem smallDeathExplosion;
        public Transform smallDeathExplosionPoint;
        public BoxCollider2D smallDeathExplosionPointArea;
        public ChangeCurve smallDeathExplosionCurve;
        public int smallDeathExplosionAmount;

        public ScreenShakeInfo smallDeathShake;
        public ScreenShakeInfo bigExplosionShake;

        public HomingCannonEye[] eyes;
        public ParticleSystem[] ambientParticles;
        public GameObject graphics;
        public ParticleSystem deathParticles;

        void Start()
        {
            playerTransform = JumpingLevel._currentLevel.player.transform;
            TopDestinationPosition = TopPositionToStopTo.position;
            startPosition = transform.position;
            startSize = graphics.transform.localScale;
            currentDestinationPoint = transform.position;
        }

        public void ResetBossState()
        {

        }

        public void Die()
        {
            // Disabling the component stops Update, so the boss no longer follows the player or
            // moves the camera while it dies.
            enabled = false;
            foreach (var eye in eyes)
            {
                eye.eyeShake.isShaking = true;
                eye.target = eye.lidTransform;
            }
            StartCoroutine(DeathSmallExplosions(smallDeathExplosion, smallDeathExplosionCurve, smallDeathExplosionAmount, smallDeathExplosionPoint.position, smallDeathExplosionPointArea.bounds, DeathExplosionDone));
        }

        public void DeathExplosionDone()
        {
            StartCoroutine(StaticCoroutines.ChangeSize(graphics.transform, Vector3.zero, DeathImplosionSizeChange.Lenght, DeathImplosionSizeChange, SizeChangeDone));
            foreach (var particle in ambientParticles)
            {
                particle.Stop();
            }
        }

        public IEnumerator DeathSmallExplosions(ParticleSystem system, ChangeCurve explosionCurve, int explosionAmount, Vector3 centralPosition, Bounds bounds, System.Action callBack)
        {
            float t = 0;
            int explodedExplosions = 0;
            // An explosion fires each time the curve's value reaches the next multiple of
            // 1/explosionAmount; with 4 the thresholds are 0, 0.25, 0.5, 0.75 and 1, at most one
            // per frame.
            float timeBetweenExplosions = 1f / explosionAmount;
            while (t < explosionCurve.Lenght)
            {
                t += Time.deltaTime;
                if (explosionCurve.AnimationCurve.Evaluate(t / explosionCurve.Lenght) >= explodedExplosions * timeBetweenExplosions)
                {
                    explodedExplosions += 1;
                    // Moves the one shared particle system to a random point in a box the size of
                    // the area bounds, centred on the explosion point.
                    system.transform.position = new Vector3(centralPosition.x + (Random.value - 0.5f) * bounds.size.x, centralPosition.y + (Random.value - 0.5f) * bounds.size.y, centralPosition.z);
                    system.Play();
                    JumpingLevel._currentLevel._camera.AddScreenShake(smallDeathShake);
                }
                yield return null;
            }
            // The callback runs once the full curve length has passed, however many explosions
            // fired.
            callBack?.Invoke();
            yield return null;
        }

        void SizeChangeDone()
        {
            graphics.SetActive(false);
            deathParticles.Play();
            JumpingLevel._currentLevel._camera.AddScreenShake(bigExplosionShake);
        }
        // Update is called once per frame
        void Update()
        {
            // The destination moves only when the player climbs high enough and is capped at the
            // top stop, so the boss never goes back down; with distance 3 and the player at y 10
            // it targets 13, or 12 if the top is at 12.
            if (currentDestinationPoint.y < playerTransform.position.y + distanceFromPlayer)
            {
                currentDestinationPoint = new Vector3(startPosition.x, Mathf.Clamp(playerTransform.position.y + distanceFromPlayer,-999,TopDestinationPosition.y), startPosition.z);
            }
                // topSmoothingTime is passed as SmoothDamp's maximum speed, while smoothingTime
                // sets roughly how long the catch-up takes.
                transform.position = Vector3.SmoothDamp(transform.position, currentDestinationPoint, ref smoothingVelocity, smoothingTime, topSmoothingTime,Time.deltaTime);
            // The camera's top is set to CameraTop every frame, so the view moves with the boss.
            JumpingLevel._currentLevel._camera.MoveCameraTopY(CameraTop.position.y);
        }
    }
}
