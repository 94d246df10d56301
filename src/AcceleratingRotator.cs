/*
 * Spins its object once StartRotating is called. The speed ramps linearly from zero to topSpeed
 * over the curve's length, and after that the last speed reached is kept.
 */
using UnityEngine;

namespace TapBounce
{
    public class AcceleratingRotator : MonoBehaviour
    {
        Vector3 RotationVector;

        float AccelerationStartTime;

        ChangeCurve rotationChangeCurve;
        Vector3 topSpeed;

        private void Start()
        {
            enabled = false; //stop rotating until the level has commenced
        }

        public void StartRotating(ChangeCurve acceleratin, Vector3 topSpeed)
        {
            enabled = true;
            AccelerationStartTime = Time.time;

            rotationChangeCurve = acceleratin;
            this.topSpeed = topSpeed;
        }

        // Update is called once per frame
        void Update()
        {
            // t is the fraction of the ramp elapsed, and only the curve's Lenght is read. For
            // example, a length of 2 s and topSpeed (0,0,90) give 45 degrees per second after 1 s.
            float currentT = ((Time.time - AccelerationStartTime) / rotationChangeCurve.Lenght);

            if (currentT <= 1f)
            {
                RotationVector = Vector3.LerpUnclamped(Vector3.zero, topSpeed, currentT);
            }

            // Rotate takes Euler degrees, so scaling by deltaTime makes RotationVector a speed in
            // degrees per second.
            transform.Rotate(RotationVector * Time.deltaTime);
        }
    }
}
