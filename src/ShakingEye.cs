/*
 * Jitters an object around its starting local position. While isShaking, it moves at shakeSpeed
 * toward a random point within ±shakeIntensity on each axis. Once it is within a fifth of
 * shakeIntensity of that point, it picks a new one; otherwise, when not shaking, it eases back.
 * Update drives its own transform, while GetShakeOffSet runs the same steps and returns the offset
 * for another component, as HomingCannonEye does.
 */
using UnityEngine;
namespace TapBounce{
public class ShakingEye : MonoBehaviour
{
    public float shakeIntensity;
    public float shakeSpeed;
    public float smoothingTime;
    private Vector2 _currentPosition;
    private Vector2 _newPosition;
    private Vector3 startOffSet;
    private Vector3 smoothDampVelocity;
    public bool isShaking;
    public bool shakeAutomatically = true;

    private void Start()
    {
        startOffSet = transform.localPosition;
        if (!shakeAutomatically)
        {
            enabled = false;
        }
    }

    public void Update()
    {
        if (isShaking)
        {
            _currentPosition = Vector2.MoveTowards(_currentPosition, _newPosition, Time.deltaTime * shakeSpeed);
            if (Vector2.Distance(_currentPosition, _newPosition) < shakeIntensity / 5f)
            {
                // Example: with shakeIntensity 0.5, a new point is chosen once the current one is
                // less than 0.1 away.
                _newPosition = new Vector2(Random.Range(-shakeIntensity, shakeIntensity), Random.Range(-shakeIntensity, shakeIntensity));
            }
            transform.localPosition = (Vector3)_currentPosition + startOffSet;
        }
        else
        {
            transform.localPosition = Vector3.SmoothDamp(transform.localPosition, startOffSet, ref smoothDampVelocity, smoothingTime);
        }
    }

    public Vector3 GetShakeOffSet()
    {
        if (isShaking)
        {
            _currentPosition = Vector2.MoveTowards(_currentPosition, _newPosition, Time.deltaTime * shakeSpeed);
            if (Vector2.Distance(_currentPosition, _newPosition) < shakeIntensity / 5f)
            {
                _newPosition = new Vector2(Random.Range(-shakeIntensity, shakeIntensity), Random.Range(-shakeIntensity, shakeIntensity));
            }
            transform.localPosition = (Vector3)_currentPosition + startOffSet;
        }
        else
        {
            // When not shaking, only the offset decays to zero here and the transform is left
            // alone; smoothDampVelocity is shared with Update.
            _currentPosition = Vector3.SmoothDamp(_currentPosition, Vector3.zero, ref smoothDampVelocity, smoothingTime);
        }
        return _currentPosition;
    }
}
}
