/*
 * Eases a second camera rig toward a chosen Transform, keeping it inside a rectangle derived from
 * two limit points. Initialize must run first: it resizes the child camera, measures the main
 * camera's visible world area and turns the points into a range of allowed centre positions on
 * both axes. Nothing moves until SmoothToPoint sets a state. Each LateUpdate, that state
 * smooth-damps toward the target and clamps to the range, and a later SmoothToPoint carries the
 * running velocity into the new state.
 */
using UnityEngine;

public class OrbitGameCamera : MonoBehaviour
{
    #region Public Fields
    public Transform worldTopLeftLimitPoint; //The world Point regarding the top left limit of the camera
    public Transform worldBottomRightLimitPoint; //The world point regarding the bottom right limit of the camera
    public Vector3 targetPositionOffSet;
    #endregion

    #region Private Fields
    private Vector2 worldTopLeftLimit;
    private Vector2 worldBottomRightLimit;
    private Vector3 originalTargetPositionOffSet;
    private float cameraWorldHeight;
    private float cameraWorldWidth;
    private Transform cameraTransform;
    private Camera _gameCamera;
    private float _originalOrtographicSize;
    private float _originalViewPortWorldHeight;
    private float _originalViewPortWorldWidth;
    private CameraState _currentCameraState;
    #endregion

    #region Public Methods
    public void Initialize()
    {
        originalTargetPositionOffSet = targetPositionOffSet;
        cameraTransform = GetComponent<Transform>();
        _gameCamera = GetComponentInChildren<Camera>();
        // The child camera's size is the main size times 1.7777778 divided by the main aspect, so
        // narrower screens get a larger size: main size 5 at aspect 1.7777778 stays 5, and at
        // 0.5625 it becomes about 15.8.
        _gameCamera.orthographicSize = Camera.main.orthographicSize * (1.7777778f / Camera.main.aspect);
        _originalOrtographicSize = _gameCamera.orthographicSize;


        // The view is measured from Camera.main, not from the resized child camera.
        float top = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 0)).y;
        float bottom = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)).y;
        _originalViewPortWorldHeight = top - bottom;

        float right = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).x;
        float left = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)).x;
        _originalViewPortWorldWidth = right - left;

        // Unlike the jump camera, x is also inset by half the view width. For example, points at x
        // -10 and 10 with a view 8 wide allow a centre x from -6 to 6.
        worldTopLeftLimit.x = worldTopLeftLimitPoint.position.x + _originalViewPortWorldWidth / 2;
        worldTopLeftLimit.y = worldTopLeftLimitPoint.position.y - _originalViewPortWorldHeight / 2;
        worldBottomRightLimit.x = worldBottomRightLimitPoint.position.x - _originalViewPortWorldWidth / 2;
        worldBottomRightLimit.y = worldBottomRightLimitPoint.position.y + _originalViewPortWorldHeight / 2;
        // An inverted range on either axis means the view is wider or taller than the area, so
        // that axis is pinned at the midpoint.
        if (worldTopLeftLimit.x > worldBottomRightLimit.x)
        {
            var middle = (worldBottomRightLimit.x + worldTopLeftLimit.x) / 2;
            worldTopLeftLimit.x = middle;
            worldBottomRightLimit.x = middle;
        }
        if (worldTopLeftLimit.y < worldBottomRightLimit.y)
        {
            var middle = (worldBottomRightLimit.y + worldTopLeftLimit.y) / 2;
            worldTopLeftLimit.y = middle;
            worldBottomRightLimit.y = middle;
        }
    }
    #endregion

    #region Private Methods
    private void LateUpdate()
    {

        // No state exists until SmoothToPoint is called, so the rig stays still until then.
        if (_currentCameraState != null)
        {
            _currentCameraState.Tick(Time.deltaTime);
        }
    }

    public void SmoothToPoint(float smoothDampTime, Transform target)
    {
        if (_currentCameraState != null)
        {
            // Handing over the previous velocity lets a retarget continue the current motion
            // instead of restarting from rest.
            _currentCameraState = new SmoothToPointState(this, _currentCameraState.smoothVelocity, smoothDampTime, target);
        }
        else
        {
            _currentCameraState = new SmoothToPointState(this, Vector2.zero, smoothDampTime, target);
        }
    }
    #endregion

    #region Camera States

    public abstract class CameraState
    {
        protected OrbitGameCamera camera;
        /// <summary>
        /// Public so that the next state can inherit it.
        /// </summary>
        public Vector2 smoothVelocity;
        public abstract void Tick(float deltaTime);

        public CameraState (OrbitGameCamera camera, Vector2 smoothVelocity)
        {
            this.camera = camera;
            this.smoothVelocity = smoothVelocity;
        }
    }

    public class SmoothToPointState : CameraState
    {
        public Vector2 targetPointVector = Vector2.zero;
        public Transform targetTransform;

        private float SmoothingTime;
        

        public SmoothToPointState(OrbitGameCamera camera, Vector2 smoothVelocity, float SmoothTime, Transform targetTransform) : base(camera, smoothVelocity)
        {
            SmoothingTime = SmoothTime;
            this.targetTransform = targetTransform;
        }

        public override void Tick(float deltaTime)
        {
            // Max speed is fixed at 100 and the frame delta is passed in explicitly; the smoothing
            // uses only x and y.
            Vector2 cameraPositionSmooth = Vector2.SmoothDamp(camera.cameraTransform.position - camera.targetPositionOffSet, targetTransform.position, ref smoothVelocity, SmoothingTime, 100f, deltaTime);
           
            // X is clamped between the left and right limits, and y between the bottom and top
            // limits.
            cameraPositionSmooth = new Vector2(Mathf.Clamp(cameraPositionSmooth.x, camera.worldTopLeftLimit.x, camera.worldBottomRightLimit.x), Mathf.Clamp(cameraPositionSmooth.y, camera.worldBottomRightLimit.y, camera.worldTopLeftLimit.y));

            camera.cameraTransform.position = (Vector3)cameraPositionSmooth + camera.targetPositionOffSet;
        }
    }
    #endregion
}
