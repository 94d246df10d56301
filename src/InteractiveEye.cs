/*
 * An eye whose pupil follows a target inside an ellipse and whose lid blinks on its own. Awake
 * targets the scene's Goal and calls Blink, which runs BlinkCoroutine. That coroutine squashes the
 * lid to zero height and back over a random length, waits a cooldown, then calls Blink again, so
 * the loop repeats until ShutEye stops all coroutines. OpenEye restores the lid and then resumes
 * the loop, and blinkCoroutine keeps a second loop from starting.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace TapBounce{
public class InteractiveEye : MonoBehaviour //eye interactivity script
{
    public Transform pupilTransform;

    public float semiMinorAxe; //axes of the ellipse
    public float semiMajorAxe;

    public float viewConeRadius;
    public float angle; //angle between target and eye, -180 < angle < 180

    public Transform target;

    public BlinkingInformation blinkingInformation;

    public float movementSmoothing;
    protected Vector3 smoothingVelocity;
    protected float startZ;

    private float nextBlinkTime;

    protected Vector3 targetPosition;
    protected Coroutine blinkCoroutine;

    private Vector3 startLidSize;

    protected virtual void Awake()
    {
        target = FindObjectOfType<Goal>().transform;
        startZ = transform.localPosition.z; //note to self -> this breaks prefabs, but prefabrication is something that might not matter, but da hell
        startLidSize = blinkingInformation.lidTransform.localScale;
        Blink();
    }

    /// <summary>
    /// opens the eye and then closes it
    /// </summary>
    public void Blink()
    {
        enabled = true;
        // Only one blink loop runs at a time; a call while blinkCoroutine is set just re-enables
        // Update.
        if(blinkCoroutine == null)
        {
            Vector3 targetSize = blinkingInformation.lidTransform.localScale;
            targetSize.y = 0f;
            blinkCoroutine = StartCoroutine(BlinkCoroutine(blinkingInformation.lidTransform, targetSize,
                blinkingInformation.lidTransform.localScale, blinkingInformation.GetBlinkLenght(), blinkingInformation.blinkCurve, blinkingInformation.GetCoolDownLenght()));
        }
    }

    /// <summary>
    /// Shuts the eye
    /// </summary>
    public void ShutEye()
    {
        enabled = false;
        // blinkCoroutine is not cleared here, so Blink will not start a new loop after ShutEye;
        // OpenEye is the way back, since its routine clears the field and then calls Blink.
        StopAllCoroutines();
        blinkingInformation.lidTransform.localScale = new Vector3(startLidSize.x, 0f, startLidSize.z);
        pupilTransform.localPosition = new Vector3(0, 0, startZ);
    }

    public void OpenEye(ChangeCurve curve, float waitLenght)
    {
        // Opens from the lid's current scale, which is zero height after ShutEye, to the size
        // captured in Awake, then waits waitLenght and hands over to Blink.
        Vector3 targetSize = blinkingInformation.lidTransform.localScale;
        blinkCoroutine = StartCoroutine(OpenEyeRoutine(blinkingInformation.lidTransform, targetSize,
             startLidSize,  curve.Lenght, curve.AnimationCurve, waitLenght, Blink)); 

    }

    protected virtual void Update()
    {
        Vector2 viewVector = target.position - transform.position;
        float distanceFactor = Mathf.Clamp(viewVector.magnitude / viewConeRadius, 0, 1);

        angle = Mathf.Atan2(viewVector.y, viewVector.x);

        // Polar radius of the ellipse at this angle, r = a*b / sqrt((b*cos)^2 + (a*sin)^2), with a
        // = semiMajorAxe, b = semiMinorAxe and the object's x and y scale folded in; e.g. a = 2, b
        // = 1 at unit scale gives 2 at angle 0 and 1 at 90 degrees.
        var r = (semiMajorAxe * transform.localScale.x * semiMinorAxe) / Mathf.Sqrt((Mathf.Pow(semiMinorAxe * transform.localScale.y * Mathf.Cos(angle), 2) + Mathf.Pow(semiMajorAxe * Mathf.Sin(angle), 2)));
        r *= distanceFactor;
        
        targetPosition.x = r * Mathf.Cos(angle);
        targetPosition.y = r * Mathf.Sin(angle);
        targetPosition.z = startZ;

        pupilTransform.localPosition = Vector3.SmoothDamp(pupilTransform.localPosition, targetPosition, ref smoothingVelocity, movementSmoothing);
    }

    private IEnumerator OpenEyeRoutine(Transform lidTransform, Vector3 targetSize, Vector3 originalSize, float blinkLenght, AnimationCurve blinkCurve, float delayTillNextBlink, System.Action callback = null)
    {
        float t = 0f;
        while (t < blinkLenght) // blink opening
        {
            t += Time.deltaTime;
            lidTransform.localScale = Vector3.Lerp(targetSize, originalSize, blinkCurve.Evaluate(t / blinkLenght));
            yield return null;
        }
        lidTransform.localScale = originalSize;
        t = 0f;
        // Pupil tracking is turned back on only once the lid is fully open.
        enabled = true;
        while (t < delayTillNextBlink)
        {
            t += Time.deltaTime;
            yield return null;
        }
        blinkCoroutine = null;
        if (callback != null)
        {
            callback();
        }
    }

    private IEnumerator BlinkCoroutine(Transform lidTransform, Vector3 targetSize, Vector3 originalSize, 
        float blinkLenght, AnimationCurve blinkCurve, float delayTillNextBlink)
    {
        float t = 0f;
        while (t < blinkLenght)
        {
            t += Time.deltaTime;
            lidTransform.localScale = Vector3.Lerp(originalSize, targetSize, blinkCurve.Evaluate(t / blinkLenght));
            yield return null;
        }
        // The lid snaps back to its open size after the curve ends, so the curve must close and
        // reopen the lid within one pass; its end value is not kept.
        lidTransform.localScale = originalSize;
        t = 0f;
        while (t < delayTillNextBlink)
        {
            t += Time.deltaTime;
            yield return null;
        }
        blinkCoroutine = null;
        Blink();
    }

    [System.Serializable]
    public class BlinkingInformation
    {
        public Transform lidTransform;
        public float blinkBaseLenght;
        public float blinkLenghtRandomness;

        public float coolDownBaseLenght;
        public float coolDownLenghtRandomness;

        public AnimationCurve blinkCurve;

        public float GetBlinkLenght()
        {
            return blinkBaseLenght + Random.value * blinkLenghtRandomness;
        }

        public float GetCoolDownLenght()
        {
            // Perlin noise sampled at the current time gives cooldowns that change smoothly from
            // call to call, adding from 0 to about coolDownLenghtRandomness.
            return coolDownBaseLenght + (Mathf.PerlinNoise(Time.time, 0) * coolDownLenghtRandomness);
        }
    }
}
}
