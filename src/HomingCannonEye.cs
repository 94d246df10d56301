/*
 * Moves a pupil inside an elliptical eye so it looks toward the player. Each frame the direction
 * from the lid to the target sets the angle. The distance divided by viewConeRadius, clamped to
 * 0..1, sets how far toward the ellipse edge the pupil goes. SmoothDamp then eases the pupil
 * toward that point, and an optional ShakingEye adds its offset on top.
 */
using UnityEngine;
using UnityEngine.UI;
namespace TapBounce{
public class HomingCannonEye : MonoBehaviour
{
    protected float startZ;
    public float semiMajorAxe;
    public float semiMinorAxe;
    public Transform pupilTransform;
    public Vector3 lastTargetPosition;
    public Transform lidTransform;
    public Transform target;
    public float viewConeRadius;
    public float smoothingTime;
    private float angle;
    private Vector3 targetPosition;
    private Vector3 smoothingVelocity;
    public ShakingEye eyeShake;

    private void Start()
    {
        startZ = pupilTransform.localPosition.z;
        target = JumpingLevel._currentLevel.player.transform;
    }

    /// <summary>
    /// Start reads the player's transform only once, so this re-reads it from the current level.
    /// </summary>
    public void ResetAfterPlayerDeath()
    {
        target = JumpingLevel._currentLevel.player.transform;
    }

    protected void Update()
    {
        Vector2 viewVector = target.position - lidTransform.position;
        float distanceFactor = Mathf.Clamp(viewVector.magnitude / viewConeRadius, 0, 1);

        angle = Mathf.Atan2(viewVector.y, viewVector.x);

        targetPosition.x = distanceFactor * semiMajorAxe * Mathf.Cos(angle);
        targetPosition.y = distanceFactor * semiMinorAxe * Mathf.Sin(angle);
        targetPosition.z = startZ;

        lastTargetPosition = Vector3.SmoothDamp(lastTargetPosition, targetPosition, ref smoothingVelocity, smoothingTime);
        pupilTransform.localPosition = lastTargetPosition;
        if (eyeShake != null)
        {
            pupilTransform.localPosition += eyeShake.GetShakeOffSet();
        }
    }
}
}
