/*
 * An InteractiveEye variant that opens and closes by the player's height instead of blinking.
 * Awake records the open and zero-height lid sizes and skips the base Awake, so no blink loop
 * starts. Start targets the level's player and begins closed unless the player is between
 * EyeOpeningFloor and EyeOpeningCeiling above the eye. Update opens the lid when the player enters
 * that band and closes it when the player leaves the TrackingLost band. The pupil tracks only
 * while the eye is open.
 */
using UnityEngine;

namespace TapBounce
{
    public class WorldInteractiveEye : InteractiveEye
    {
        public float EyeOpeningCeiling;
        public float EyeOpeningFloor;

        public float TrackingLostCeiling;
        public float TrackingLostFloor;

        public ChangeCurve EyeOpeningCurve;
        public ChangeCurve EyeClosingCurve;

        private Vector3 lidMinSize;
        private Vector3 lidOriginalSize;

        private bool isClosed;

        /// <summary>
        /// When this is false, rising above TrackingLostCeiling no longer closes the eye; only
        /// dropping below TrackingLostFloor does.
        /// </summary>
        public bool closeEye = true;

        public Transform RotationParentTransform;

        private bool isActive = true;

        protected override void Awake()
        {
            startZ = pupilTransform.localPosition.z; //note to self -> this breaks prefabs, but prefabrication is something that might not matter, but da hell
            lidOriginalSize = blinkingInformation.lidTransform.localScale;
            lidMinSize = new Vector3(blinkingInformation.lidTransform.localScale.x, 0, blinkingInformation.lidTransform.localScale.z);
        }

        void Start()
        {
            target = JumpingLevel._currentLevel.player.transform; 
            if (target.position.y < EyeOpeningCeiling + transform.position.y)
            {
                if (target.position.y > EyeOpeningFloor + transform.position.y)
                {
                    isClosed = false;
                }else
                {
                    isClosed = true;
                    blinkingInformation.lidTransform.localScale = lidMinSize;
                }
            }else
            {
                isClosed = true;
                blinkingInformation.lidTransform.localScale = lidMinSize;
            }
        }

        private void EyeClosed()
        {
            blinkingInformation.lidTransform.localPosition = new Vector3(0, 0, 0);
            isActive = true;
        }

        private void EyeOpened()
        {
            isActive = true;
        }

        protected override void Update()
        {
            if (isActive)
            {
                if (isClosed)
                {
                    if (target.position.y < EyeOpeningCeiling + transform.position.y)
                    {
                        if (target.position.y > EyeOpeningFloor + transform.position.y)
                        {
                            // isClosed flips at once, while isActive stays false until EyeOpened,
                            // passed as the callback, runs, so no close can start while the lid is
                            // opening.
                            StartCoroutine(StaticCoroutines.ChangeSize(blinkingInformation.lidTransform, lidOriginalSize, EyeOpeningCurve.Lenght, EyeOpeningCurve.AnimationCurve, EyeOpened));
                            isClosed = false;
                            isActive = false;
                        }
                    }
                }
                else
                {
                    // The pupil is still updated on the frame a close starts, because the tracking
                    // below is not skipped.
                    if ((closeEye && target.position.y > TrackingLostCeiling + transform.position.y) || target.position.y < TrackingLostFloor + transform.position.y)
                    {
                        StartCoroutine(StaticCoroutines.ChangeSize(blinkingInformation.lidTransform, lidMinSize, EyeClosingCurve.Lenght, EyeClosingCurve.AnimationCurve, EyeClosed));
                        isClosed = true;
                        isActive = false;
                    }

                    Vector2 viewVector = target.position - transform.position;
                    float distanceFactor = Mathf.Clamp(viewVector.magnitude / viewConeRadius, 0, 1);

                    angle = Mathf.Atan2(viewVector.y, viewVector.x);


                    if(RotationParentTransform != null)
                    {
                        // Shifting the direction by the parent's z rotation keeps the pupil aimed
                        // at the target when the eye body is turned; e.g. a target straight up
                        // (pi/2) with the parent turned 90 degrees gives 0, the local +x axis.
                        if(angle < 0)
                        {
                            angle += 2f * Mathf.PI;

                        }
                        angle -= RotationParentTransform.rotation.eulerAngles.z * Mathf.Deg2Rad;

                    }

                    // Same ellipse radius formula as InteractiveEye, evaluated at the rotated
                    // angle.
                    var r = (semiMajorAxe * transform.localScale.x * semiMinorAxe) / Mathf.Sqrt((Mathf.Pow(semiMinorAxe * transform.localScale.y * Mathf.Cos(angle), 2) + Mathf.Pow(semiMajorAxe * Mathf.Sin(angle), 2)));
                    r *= distanceFactor;

                    targetPosition.x = r * Mathf.Cos(angle);
                    targetPosition.y = r * Mathf.Sin(angle);
                    targetPosition.z = startZ;

                    pupilTransform.localPosition = Vector3.SmoothDamp(pupilTransform.localPosition, targetPosition, ref smoothingVelocity, movementSmoothing);
                }
            }
        }


        private void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.red;
            Vector3 line = new Vector3(0, EyeOpeningCeiling) + transform.position;
            Gizmos.DrawLine(line + Vector3.left * 5, line + Vector3.right * 5);
            line = new Vector3(0, EyeOpeningFloor) + transform.position;
            Gizmos.DrawLine(line + Vector3.left * 5, line + Vector3.right * 5);
            Gizmos.color = Color.black;
            line = new Vector3(0, TrackingLostCeiling) + transform.position;
            Gizmos.DrawLine(line + Vector3.left * 5, line + Vector3.right * 5);
            line = new Vector3(0, TrackingLostFloor) + transform.position;
            Gizmos.DrawLine(line + Vector3.left * 5, line + Vector3.right * 5);
        }




    }
}
