/*
 * Pulses the Radius of a PolarParticleMovement after each music beat. During a pulse the radius
 * follows sizeChangeCurve from the starting radius toward targetSizeMultiplier times it, then it
 * waits for the next beat.
 */
using UnityEngine;
namespace TapBounce
{
    public class BeatReactingPolarParticles : MonoBehaviour
    {
        public float targetSizeMultiplier;
        public AnimationCurve sizeChangeCurve;
        public float beatLenghtMultiplier;
        public float animationLenghtVariance;

        float targetSize;
        float beatLenght;
        float animationLenght;
        float currentAnimationLenght;
        float startSize;

        float lastT;

        float currentRatio;

        PolarParticleMovement _movement;


        bool isInTheMiddleOfBeat = true;
        // Use this for initialization
        void Awake()
        {
            _movement = GetComponent<PolarParticleMovement>();
            startSize = _movement.Radius;
            targetSize = startSize;
            targetSize *= targetSizeMultiplier;
            // The first beat in this scene is measured from the music's last beat before it.
            lastT = BackGroundMusic.LastBeatT;
        }

        // Update is called once per frame
        void Update()
        {
            if (!_movement.enabled)
            {
                return;
            }

            // The beat length is measured between the last two beats.
            if (BackGroundMusic.LastBeatT != lastT)
            {
                beatLenght = BackGroundMusic.LastBeatT - lastT;
                lastT = BackGroundMusic.LastBeatT;
                animationLenght = beatLenght * beatLenghtMultiplier;
                // With noise of about 0 to 1, the pulse lasts between animationLenght and
                // animationLenght times (1 + variance).
                currentAnimationLenght = animationLenght + Mathf.PerlinNoise(Time.time, Time.time) * animationLenght * animationLenghtVariance;
            }
            // Time since the last beat, as a fraction of the pulse length.
            currentRatio = (Time.time - BackGroundMusic.LastBeatT) / currentAnimationLenght;

            // A pulse lasts until the ratio passes 1; then the script waits. The next beat resets
            // LastBeatT and chooses the pulse's length, the ratio drops below 1, and a new pulse
            // begins.
            if (isInTheMiddleOfBeat)
            {
                if (currentRatio > 1f)
                {
                    isInTheMiddleOfBeat = false;
                }
            }
            else
            {
                if (currentRatio < 1f)
                {
                    isInTheMiddleOfBeat = true;
                }
                return;
            }

            // Mathf.Lerp clamps t, so curve values outside 0 to 1 stay between the two radii.
            _movement.Radius = Mathf.Lerp(startSize, targetSize, sizeChangeCurve.Evaluate(currentRatio));
        }
    }
}
