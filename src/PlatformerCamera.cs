/*
 * Moves a camera rig after a followed transform each frame and keeps the rig's centre inside a
 * rectangle taken from two limit points. It also adds a random shake offset on top. Initialize
 * must run first: it resizes the child camera for the screen aspect, insets the limits by half the
 * visible area, and places the rig on the clamped target at once. LateUpdate then smooth-damps
 * toward the target, clamps it, applies offSet, and adds the offset returned by the ScreenShaker,
 * which ShakeScreen starts.
 */
using UnityEngine;

namespace TapBounce
{
    public class PlatformerCamera : MonoBehaviour
    {
        Transform cameraTransform;

        public Transform worldTopLeftLimitPoint;
        public Transform  worldBottomRightLimitPoint;
        // Transform of the character we are following
        public Transform playerTransform;

        private Camera _gameCamera;
        private float _originalOrtographicSize;
        /// <summary>
        /// Bounds for the followed point, already inset by half the view. x runs from the top-left
        /// x to the bottom-right x, and y from the bottom-right y up to the top-left y.
        /// </summary>
        private Vector2 worldTopLeftLimit;
        private Vector2 worldBottomRightLimit;
        // Smooth time that we approach the player character
        public float SmoothDampTime;
        // Current velocity
        private Vector2 velocity;
        public Vector3 offSet; // Offset of the target character from the center of the screen
        public Vector3 targetPositionOffSet; // Offset of the target, from the center of the character
        /// <summary>
        /// Copy of targetPositionOffSet taken in Initialize and restored by Reset.
        /// </summary>
        private Vector3 originalTargetPositionOffSet;

        ScreenShaker screenShaker;
        /// <summary>
        /// The shake the last LateUpdate added; Initialize clears it with the shaker.
        /// </summary>
        Vector3 shakeOffSet;

        private float _originalViewPortWorldHeight;
        private float _originalViewPortWorldWidth;

        public void Initialize(Transform transformToFollow)
        {
            playerTransform = transformToFollow;
            originalTargetPositionOffSet = targetPositionOffSet;

            cameraTransform = GetComponent<Transform>();
            _gameCamera = GetComponentInChildren<Camera>();
            // Scaling by (16/9)/aspect keeps the visible width equal to a 16:9 view of
            // Camera.main, since width is twice the size times the aspect. At aspect 16/9 the size
            // is unchanged; at aspect 2 it becomes about 0.89 times.
            _gameCamera.orthographicSize = Camera.main.orthographicSize * (16.0f / 9.0f / Camera.main.aspect);
            _originalOrtographicSize = _gameCamera.orthographicSize;

            float top = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 0)).y;
            float bottom = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)).y;
            _originalViewPortWorldHeight = top -bottom;

            float right = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).x;
            float left = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)).x;
            _originalViewPortWorldWidth = right - left;

            // Each limit moves inward by half the view, so with the centre clamped the view edge
            // never passes the limit point.
            worldTopLeftLimit.x = worldTopLeftLimitPoint.position.x + _originalViewPortWorldWidth /2f;
            worldTopLeftLimit.y = worldTopLeftLimitPoint.position.y - _originalViewPortWorldHeight /2f;

            worldBottomRightLimit.x = worldBottomRightLimitPoint.position.x - _originalViewPortWorldWidth / 2f;
            worldBottomRightLimit.y = worldBottomRightLimitPoint.position.y + _originalViewPortWorldHeight / 2f;
            // When the level is narrower than the view the bounds cross, so both collapse to their
            // midpoint and the camera stays centred. For example, limit points at x 0 and 10 with
            // a view 16 wide give 8 and 2, which both become 5.
            if(worldTopLeftLimit.x > worldBottomRightLimit.x)
            {
                float middleX = (worldBottomRightLimit.x + worldTopLeftLimit.x) / 2f;
                worldTopLeftLimit.x = middleX;
                worldBottomRightLimit.x = middleX;
            }

            // Same collapse for height; here the y bounds cross when the top bound falls below the
            // bottom one.
            if(worldTopLeftLimit.y < worldBottomRightLimit.y)
            {
                float middleY = (worldBottomRightLimit.y + worldTopLeftLimit.y) / 2f;
                worldTopLeftLimit.y = middleY;
                worldBottomRightLimit.y = middleY;
            }

            screenShaker = new ScreenShaker();
            shakeOffSet = Vector3.zero;

            // Snaps straight to the clamped target so the first LateUpdate does not glide in from
            // wherever the rig was placed.
            Vector3 target = playerTransform.position + targetPositionOffSet;
            // Converting to Vector2 drops z, so the rig's z comes from offSet alone.
            target = new Vector2(Mathf.Clamp(target.x, worldTopLeftLimit.x, worldBottomRightLimit.x),
                Mathf.Clamp(target.y, worldBottomRightLimit.y, worldTopLeftLimit.y));
            cameraTransform.position = target + offSet;
        }

        /// <summary>
        /// Unity calls Reset from the editor; it restores the offset saved by the last Initialize.
        /// </summary>
        void Reset()
        {
            targetPositionOffSet = originalTargetPositionOffSet;
        }

        public void ShakeScreen(ScreenShakeInfo info)
        {
            screenShaker.Shake(info);
        }

        private void LateUpdate()
        {
            // Only x and y are smoothed, at most 100 units per second, from the followed point
            // without last frame's offSet and shake.
            Vector2 target = Vector2.SmoothDamp(cameraTransform.position - offSet - shakeOffSet,
                playerTransform.position + targetPositionOffSet, ref velocity, SmoothDampTime,100f, Time.deltaTime);
            // offSet is added after clamping, so the limits bind the followed point, not the final
            // camera position.
            target = new Vector2(Mathf.Clamp(target.x, worldTopLeftLimit.x, worldBottomRightLimit.x),
                Mathf.Clamp(target.y, worldBottomRightLimit.y, worldTopLeftLimit.y));
            cameraTransform.position = (Vector3)target + offSet;

            // The shake is added after clamping, so it can push the view past the limits by up to
            // the current intensity.
            shakeOffSet = screenShaker.Update();
            cameraTransform.position += shakeOffSet;
        }
    }

    /// <summary>
    /// Settings for one shake: the number of hops, their maximum distance, their speed, and curves
    /// that scale intensity and speed over the shake's progress.
    /// </summary>
    [System.Serializable]
    public class ScreenShakeInfo
    {
        public int amount;
        public float intensity;
        public float speed;
        public AnimationCurve speedEasing;
        public AnimationCurve intensityEasing;
    }

    /// <summary>
    /// Produces an offset that hops between random points in a square of half-size
    /// currentShakeIntensity. It counts down shakeAmount hops and ends back at zero. Call Update
    /// once per frame and add its result to a position.
    /// </summary>
    public class ScreenShaker
    {
        int shakeAmount;
        int totalShakeAmount;
        float shakeIntensity;
        float currentShakeIntensity;
        float shakeSpeed;
        float currentShakeSpeed;

        public bool isEnabled;

        Vector2 _currentPosition;

        Vector2 _newPosition;

        AnimationCurve intensityEasing;

        AnimationCurve speedEasing;

        /// <summary>
        /// Restarts the countdown and reads both curves at progress 0. The starting speed is lerped
        /// from 0.2, while later hops lerp from 1.
        /// </summary>
        public void Shake(ScreenShakeInfo info)
        {
            this.shakeAmount = info.amount;
            totalShakeAmount = shakeAmount;
            this.shakeIntensity = info.intensity;
            this.shakeSpeed = info.speed;
            this.isEnabled = true;
            this.intensityEasing = info.intensityEasing;
            currentShakeIntensity =  Mathf.Lerp(0, shakeIntensity, intensityEasing.Evaluate(0));
            this.speedEasing = info.speedEasing;
            currentShakeSpeed = Mathf.Lerp(0.2f, shakeSpeed, speedEasing.Evaluate(0));
        }

        public Vector3 Update()
        {
            if(!isEnabled)
            {
                return Vector2.zero;
            }

            _currentPosition = Vector2.MoveTowards(_currentPosition, _newPosition, Time.deltaTime * currentShakeSpeed);

            // A target counts as reached once within a fifth of the intensity. From rest both
            // points are zero, so with an intensity above zero the first frame already counts as a
            // hop.
            if(Vector2.Distance(_currentPosition, _newPosition) < currentShakeIntensity /5f)
            {
                shakeAmount--;
                // The second-to-last hop heads back to zero, and the last one turns the shaker off
                // and snaps to zero so no offset is left behind.
                if(shakeAmount <= 0)
                {
                    isEnabled = false;
                    _currentPosition = Vector2.zero;
                }
                else if(shakeAmount <= 1)
                {
                    _newPosition = Vector2.zero;
                }
                else
                {
                    // Progress is 1 - remaining/total. For example, with amount 5, after the first
                    // hop 4 remain and the curves are read at 0.2.
                    currentShakeIntensity = Mathf.Lerp(0, shakeIntensity, intensityEasing.Evaluate(1f - (float)shakeAmount / totalShakeAmount));
                    currentShakeSpeed = Mathf.Lerp(1, shakeSpeed, speedEasing.Evaluate(1f - (float)shakeAmount / totalShakeAmount));
                    _newPosition = new Vector2(Random.Range(-currentShakeIntensity, currentShakeIntensity), Random.Range(-currentShakeIntensity, currentShakeIntensity));
                }
            }

            return _currentPosition;
        }

        /// <summary>
        /// Like Update but never counts down: it keeps hopping at the last intensity and speed
        /// until isEnabled is cleared from outside.
        /// </summary>
        public Vector3 ShakeInfinitum()
        {
            if(!isEnabled)
            {
                return Vector2.zero;
            }

            _currentPosition = Vector2.MoveTowards(_currentPosition, _newPosition, Time.deltaTime * currentShakeSpeed);

            if(Vector2.Distance(_currentPosition, _newPosition) < currentShakeIntensity /5f)
            {
                _newPosition = new Vector2(Random.Range(-currentShakeIntensity, currentShakeIntensity), Random.Range(-currentShakeIntensity, currentShakeIntensity));
            }

            return _currentPosition;
        }
    }
}
