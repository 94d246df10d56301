/*
 * Wall that slams sideways when the player comes level with it, then pulls back and re-arms. Start
 * works out the stop position and turns the collision particles toward the impact side. Update
 * watches the player's height, disables itself and runs the slam. DoneMoving plays the impact
 * effects and starts the retraction, whose Retracted callback enables the component again.
 * ForceBackToPosition cancels any of this and re-arms at once.
 */
using FMOD.Studio;
using FMODUnity;
using UnityEngine;

namespace TapBounce
{
    public class HuntingWall : MonoBehaviour
    {
        public Transform TargetPosition;

        public ChangeCurve slamAnimation;
        public ChangeCurve retractionAnimation;

        public float AddedActivationRadius;

        public ScreenShakeInfo impactScreenShake;

        [EventRef] public string impactSoundEffect;

        public float impactPitch = 1;
        public float impactVolume = 1;

        Collider2D attachedCollider;
        Transform playerTransform;

        Vector3 bounds;

        Vector3 targetPosition;
        Vector3 startPosition;

        public ParticleSystem collisionParticles;

        void Start()
        {
            attachedCollider = GetComponent<Collider2D>();
            playerTransform = JumpingLevel._currentLevel.player.transform;

            targetPosition = TargetPosition.position;
            var sign = Mathf.Sign(this.transform.position.x - targetPosition.x);
            bounds = attachedCollider.bounds.extents;
            // The wall's edge stops at TargetPosition, not its centre. E.g. a wall at x 10 with a
            // target at 0 and half-width 1 gets sign +1 and stops with its centre at 1.
            targetPosition.x += sign * bounds.x;

            startPosition = transform.position;


            // Mirrors the particles' x offset according to the approach side and aims them along
            // sign.
            collisionParticles.transform.localPosition = new Vector3(collisionParticles.transform.localPosition.x * -(sign), collisionParticles.transform.localPosition.y, collisionParticles.transform.localPosition.z);
            collisionParticles.transform.up = new Vector3(sign, 0);

        }

        public void DoneMoving()
        {
            if (collisionParticles != null)
            {
                collisionParticles.Play();
            }

            EventInstance instance = RuntimeManager.CreateInstance(impactSoundEffect);

            instance.setPitch(impactPitch);
            instance.setVolume(impactVolume);

            instance.start();
            // Releasing right after start lets FMOD free the instance once it has finished
            // playing.
            instance.release();

            JumpingLevel._currentLevel._camera.AddScreenShake(impactScreenShake);

            StartCoroutine(StaticCoroutines.MoveToWorldPosition(transform, startPosition, retractionAnimation.Lenght, retractionAnimation.AnimationCurve, Retracted));
        }

        public void ForceBackToPosition()
        {
            StopAllCoroutines();

            transform.position = startPosition;

            this.enabled = true;
        }

        public void Retracted()
        {
            this.enabled = true;
        }

        void OnDrawGizmos()
        {
            var attachedCollider = gameObject.GetComponent<Collider2D>();

            if (TargetPosition != null && attachedCollider != null)
            {
                var sign = Mathf.Sign(this.transform.position.x - TargetPosition.position.x);

                bounds = attachedCollider.bounds.extents;

                Vector3 position = TargetPosition.position;
                position.x += sign * bounds.x;

                Gizmos.DrawCube(position, attachedCollider.bounds.size);
            }
        }

        void Update()
        {
            // Triggers when the player's y lies within the wall's half-height plus
            // AddedActivationRadius, above or below its centre, using the extents captured in
            // Start.
            if (playerTransform.position.y < transform.position.y + bounds.y + AddedActivationRadius)
            {
                if (playerTransform.position.y > transform.position.y - bounds.y - AddedActivationRadius)
                {
                    // Disabling stops Update from starting the slam again every frame until
                    // Retracted or ForceBackToPosition re-enables it.
                    this.enabled = false;

                    StartCoroutine(StaticCoroutines.MoveToWorldPosition(transform, targetPosition, slamAnimation.Lenght, slamAnimation.AnimationCurve, DoneMoving));
                }
            }
        }

    }

}
