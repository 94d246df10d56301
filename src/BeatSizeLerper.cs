/*
 * Scales the object along sizeChangeCurve from its Awake scale toward targetSizeMultiplier times
 * it after each beat. Once the animation length has passed it stops, leaving the last scale until
 * the next beat.
 */
using UnityEngine;

namespace TapBounce
{
    public class BeatSizeLerper : MonoBehaviour
    {
        public float targetSizeMultiplier;
        public AnimationCurve sizeChangeCurve;
        public float beatLenghtMultiplier;

        Vector3 targetSize;
        float beatLenght;
        float animationLenght;

        Vector3 startSize;

        float lastT;

        float currentRatio;

        // Use this for initialization
        void Awake()
        {
            startSize = transform.localScale;
            targetSize = startSize;
            targetSize *= targetSizeMultiplier;
            // The first beat in this scene is measured from the music's last beat before it.
            lastT = BackGroundMusic.LastBeatT;
        }

        // Update is called once per frame
        void Update()
        {
            // The beat length is measured between the last two beats.
            if (BackGroundMusic.LastBeatT != lastT)
            {
                beatLenght = BackGroundMusic.LastBeatT - lastT;
                lastT = BackGroundMusic.LastBeatT;
                animationLenght = beatLenght * beatLenghtMultiplier;
            }
            currentRatio = (Time.time - BackGroundMusic.LastBeatT) / animationLenght;

            if (currentRatio > 1f)
            {
                return;
            }

            // Vector3.Lerp clamps t to 0 to 1, so the scale stays between start and target.
            transform.localScale = Vector3.Lerp(startSize, targetSize, sizeChangeCurve.Evaluate(currentRatio));
        }
    }
}
