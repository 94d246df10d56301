/*
 * Moves the object back and forth between its starting position and the position targetTransform
 * had at Awake, with movementCurve shaping the motion. Both endpoints are captured once, so later
 * moves of the target are not followed, and startTime offsets where in the cycle the motion
 * begins.
 */
using UnityEngine;

namespace TapBounce{
public class CosmeticLerper : MonoBehaviour
{
    public Transform targetTransform;
    protected Vector3 startPoint;
    protected Vector3 targetPosition;
    protected Transform thisTransform;
    public AnimationCurve movementCurve;
    public float movementLength;
    public float startTime;
    protected float time;

    protected virtual void Awake()
    {
        thisTransform = GetComponent<Transform>();
        targetPosition = targetTransform.position;
        startPoint = thisTransform.position;
        time = startTime;
    }

    void Start()
    {

    }

    protected virtual void Update()
    {
        time += Time.deltaTime;

        thisTransform.position = Vector3.Lerp(startPoint, targetPosition, movementCurve.Evaluate(Mathf.PingPong(time, movementLength) / movementLength));
    }
}
}
