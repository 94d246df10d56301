/*
 * Drives a vertically following camera rig through interchangeable states, and the current state
 * is ticked every LateUpdate. Initialize must run first: it measures the main camera's visible
 * world size, turns the two limit points into a range the rig's centre may occupy, and then enters
 * either the gameplay state or a fixed hold. The gameplay state drags a dead-zone band behind the
 * player and smooths toward it with a directional look-ahead. The pan state eases to a point over
 * a set time and then re-enters the state that was active before it. Every state clamps y to the
 * shared limits and adds CameraOffSet and the shake offset last; a state that starts from the rig's
 * position takes both off it first.
 */
using UnityEngine;

namespace TapBounce
{
    public class JumpGameCamera : MonoBehaviour
    {

        #region Public Fields

        public Transform worldTopLeftLimitPoint; //The world Point regarding the top left limit of the camera
        public Transform worldBottomRightLimitPoint; //The world point regarding the bottom right limit of the camera
        public Transform playerTransform;
        /// <summary>
        /// Used in place of LookAheadDistanceX after the player last left the band downward; both
        /// become a y offset.
        /// </summary>
        public float DownLookAheadDistanceX = 4f;

        public float MainCameraSmoothTime;
        public float LookAheadSmoothTime;
        /// <summary>
        /// In the gameplay state this is the full height of a band centred on cameraAreaPosition.y;
        /// the player moves freely inside it, and the band only follows once they cross an edge.
        /// </summary>
        public float CameraAreaHeight; //Distance between the look ahead camera and the player
        public Vector3 CameraOffSet; //How far above and right the camera should stay from the player
        public Vector3 CameraStaticLookAhead; //How far the should always be ahead no matter what
        public float LookAheadDistanceX; //How far ahead the player would be if the player is in the extreme right of the camera viewport
        public float CameraMainSmoothingMaxSpeed; // Set a maximum cap that camera track player
        private ScreenShaker screenShaker;
        /// <summary>
        /// When set, Initialize holds the rig where it was placed instead of starting the gameplay
        /// state.
        /// </summary>
        public bool StayPutAtStart;

        #endregion

        #region Private Fields

        private Vector2 worldTopLeftLimit;
        private Vector2 worldBottomRightLimit;

        /// <summary>
        /// Bottom limit as computed at Initialize; MoveCameraBottomY and MoveCameraTopY use it as a
        /// floor, and the death pan restores it.
        /// </summary>
        private Vector2 originalWorldBottomRightLimit;

        private Camera _gameCamera;
        private float _originalOrtographicSize;
        /// <summary>
        /// Static, so every instance shares it and the last one initialized overwrites it; it is
        /// measured from Camera.main, not from the child camera.
        /// </summary>
        public static float _originalViewPortWorldHeight;
        private float _originalViewPortWorldWidth;
        private float cameraWorldHeight;
        private float cameraWorldWidth;
        private Transform _thisTransform;
        /// <summary>
        /// Centre of the dead-zone band; only its y is ever written, so its x stays zero.
        /// </summary>
        private Vector3 cameraAreaPosition;
        private Vector3 currentLookAheadOffSet;
        private float targetLookAheadDistance;
        /// <summary>
        /// Either -1, 0 or +1 for the side the player last left the band on; it starts at 0, which
        /// gives no look-ahead until the first exit.
        /// </summary>
        private float LookAheadDirection;
        private float LookAheadVelocity;
        /// <summary>
        /// SmoothDamp velocity kept between frames; the gameplay state zeroes it on entry so motion
        /// from another state is not carried over.
        /// </summary>
        private Vector2 cameraSmoothVelocity;
        private JumpingCameraState _currentCameraState;
        /// <summary>
        /// The shake PlaceRig last added to the rig; moves that place the rig without one clear it.
        /// </summary>
        private Vector3 shakeOffSet;

        #endregion

        #region Public Methods

        /// <summary>
        /// Must be called before the first LateUpdate, since it creates the shaker, caches the
        /// transform and chooses the first state.
        /// </summary>
        public void Initialize(Transform playerTransform)
        {
            this.playerTransform = playerTransform;
            screenShaker = new ScreenShaker();
            _thisTransform = GetComponent<Transform>();
            _gameCamera = GetComponentInChildren<Camera>();
            _originalOrtographicSize = _gameCamera.orthographicSize;


            // Visible world height and width are measured from Camera.main's viewport corners, so
            // they match whatever size that camera has at this moment.
            float top = Camera.main.ViewportToWorldPoint(new Vector3(0, 1, 0)).y;
            float bottom = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)).y;
            _originalViewPortWorldHeight = top - bottom;
            cameraWorldHeight = _originalViewPortWorldHeight;

            float right = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, 0)).x;
            float left = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)).x;
            _originalViewPortWorldWidth = right - left;

            worldTopLeftLimit.x = worldTopLeftLimitPoint.position.x;
            // Limits are stored as allowed centre positions: the top limit is pulled down and the
            // bottom limit pushed up by half the view height, so the view edges stay inside the
            // points. For example, points at y 20 and 0 with a view 10 high give a centre range of
            // 5 to 15.
            worldTopLeftLimit.y = worldTopLeftLimitPoint.position.y - cameraWorldHeight / 2;
            worldBottomRightLimit.x = worldBottomRightLimitPoint.position.x;
            worldBottomRightLimit.y = worldBottomRightLimitPoint.position.y + cameraWorldHeight / 2;
            // X uses the points as given, without a half-width inset; if left exceeds right, both
            // collapse to their midpoint.
            if (worldTopLeftLimit.x > worldBottomRightLimit.x)
            {
                var middle = (worldBottomRightLimit.x + worldTopLeftLimit.x) / 2;
                worldTopLeftLimit.x = middle;
                worldBottomRightLimit.x = middle;
            }
            // An inverted y range means the level is shorter than the view. For example, points at
            // 8 and 0 with height 10 give a top of 3 and a bottom of 5, both become 4, and the
            // camera cannot move vertically.
            if (worldTopLeftLimit.y < worldBottomRightLimit.y)
            {
                var middle = (worldBottomRightLimit.y + worldTopLeftLimit.y) / 2;
                worldTopLeftLimit.y = middle;
                worldBottomRightLimit.y = middle;
            }

            // Snapshot is taken after any collapse, so later restores return to the same range.
            originalWorldBottomRightLimit = worldBottomRightLimit;

            if (StayPutAtStart)
                MoveAndStayOnPlace(_thisTransform.position);
            else
                EnterCameraState(new JumpGameplayCameraState(this));
        }

        /// <summary>
        /// Ignored before Initialize has created the shaker.
        /// </summary>
        public void AddScreenShake(ScreenShakeInfo info)
        {
            if (screenShaker == null)
                return;

            screenShaker.Shake(info);
        }

        /// <summary>
        /// Replaces the state outright and calls EnterState; the old state gets no exit call, and
        /// EnterState may itself switch state again, as the pan does when it has nothing to travel.
        /// </summary>
        public void EnterCameraState(JumpingCameraState state)
        {
            _currentCameraState = state;
            state.EnterState();
        }

        public void EnterGamePlayState()
        {
            EnterCameraState(new JumpGameplayCameraState(this));
        }

        public void MoveAndStayOnPlace(Vector2 position)
        {
            // Only y is clamped; x is used as given, and CameraOffSet is added after the clamp.
            position.y = Mathf.Clamp(position.y, worldBottomRightLimit.y, worldTopLeftLimit.y);
            PlaceRig(position, Vector3.zero);
            EnterCameraState(new StayOnPlaceState(this));
        }

        public void StayOnPlace()
        {
            EnterCameraState(new StayOnPlaceState(this));
        }

        public void StayOnPlaceBoundless()
        {
            EnterCameraState(new StayOnPlaceStateBoundless(this));
            
        }

        public void MoveToPosition(Vector2 position)
        {
            position.y = Mathf.Clamp(position.y, worldBottomRightLimit.y, worldTopLeftLimit.y);
            PlaceRig(position, Vector3.zero);
        }

        /// <summary>
        /// The bottom limit is restored first because the pan's constructor clamps its target
        /// against the current limits. The current state is handed over, so it is re-entered when
        /// the pan ends.
        /// </summary>
        public void PlayerDeathCameraPan(float panLenght, Vector2 position, AnimationCurve easing, float minSpeed)
        {
            worldBottomRightLimit = originalWorldBottomRightLimit;
            EnterCameraState(new GoToPositionCameraState(this, panLenght, position, _currentCameraState, easing, minSpeed));
        }

        public void MoveCameraBottomY(float newBottomCameraY)
        {
            // Converts a desired bottom view edge into a centre limit by adding half the view
            // height, kept between the original floor and the current top limit. For example,
            // height 10 and edge 3 give a limit of 8.
            worldBottomRightLimit.y = Mathf.Clamp(newBottomCameraY + cameraWorldHeight / 2, originalWorldBottomRightLimit.y, worldTopLeftLimit.y);
        }

        public void MoveCameraTopY(float newTopCameraY)
        {
            // Subtracts half the view height to get a centre limit; only the original floor bounds
            // it, so it can rise without limit.
            worldTopLeftLimit.y =  Mathf.Clamp(newTopCameraY - cameraWorldHeight / 2, originalWorldBottomRightLimit.y, Mathf.Infinity);
        }

        /// <summary>
        /// Returns the lowest allowed centre y, not the view's bottom edge.
        /// </summary>
        public float GetCameraLowestPossiblePosition()
        {
            return worldBottomRightLimit.y;
        }

        public void ForceMove(float y)
        {
            // X is reset to zero and z comes from CameraOffSet; the current state keeps running
            // and may move the rig again on its next tick.
            PlaceRig(new Vector3(0, y, 0), Vector3.zero);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Puts the rig at position plus CameraOffSet and the shake, and keeps the shake so that
        /// RigPosition can take both off again.
        /// </summary>
        private void PlaceRig(Vector3 position, Vector3 shake)
        {
            shakeOffSet = shake;
            _thisTransform.position = position + CameraOffSet + shake;
        }

        /// <summary>
        /// The rig's position without CameraOffSet and the shake that PlaceRig last added.
        /// </summary>
        private Vector2 RigPosition()
        {
            return _thisTransform.position - CameraOffSet - shakeOffSet;
        }

        /// <summary>
        /// Ticked in LateUpdate so the player has already moved this frame before the camera
        /// follows.
        /// </summary>
        private void LateUpdate()
        {
            _currentCameraState.Tick();
        }
        #endregion

        #region Camera State
        public abstract class JumpingCameraState
        {
            public JumpGameCamera camera;

            public abstract void Tick();

            public abstract void EnterState();

            public JumpingCameraState(JumpGameCamera camera)
            {
                this.camera = camera;
            }
        }

        public class JumpGameplayCameraState : JumpingCameraState
        {
            public JumpGameplayCameraState(JumpGameCamera camera) : base(camera)
            {
            }

            public override void EnterState()
            {
                // Velocity is cleared and the band is centred on the player, so re-entry after a
                // pan starts from rest; the immediate Tick positions the rig in this same frame.
                camera.cameraSmoothVelocity = Vector2.zero;
                camera.cameraAreaPosition.y = camera.playerTransform.position.y;
                Tick();
            }

            public override void Tick()
            {
                //Move the camera Area if the player position exceeds the camera area.
                if (camera.playerTransform.position.y < camera.cameraAreaPosition.y - camera.CameraAreaHeight / 2)
                {
                    // Leaving the band drags it so the player sits exactly on the crossed edge.
                    // For example, with height 4 and the band at 10, a player at 7.5 is below 8,
                    // so the band moves to 9.5 and the direction becomes -1.
                    camera.cameraAreaPosition.y = camera.playerTransform.position.y + camera.CameraAreaHeight / 2;
                    camera.LookAheadDirection = -1f;
                }
                else if (camera.playerTransform.position.y > camera.cameraAreaPosition.y + camera.CameraAreaHeight / 2)
                {
                    // Direction persists until the player exits the opposite edge, so the
                    // look-ahead keeps pointing the last way they travelled; upward exits use
                    // LookAheadDistanceX, downward exits use DownLookAheadDistanceX, and the
                    // change is eased in over LookAheadSmoothTime.
                    camera.cameraAreaPosition.y = camera.playerTransform.position.y - camera.CameraAreaHeight / 2;
                    camera.LookAheadDirection = 1f;
                }

                //Register the LookAheadDistance of the camera based on how close the player is to the edge of the cameraArea
                if (camera.LookAheadDirection < 0)
                    camera.targetLookAheadDistance = camera.LookAheadDirection * camera.DownLookAheadDistanceX;
                else
                    camera.targetLookAheadDistance = camera.LookAheadDirection * camera.LookAheadDistanceX;
                //Smooth so that the movemvent doens't happen too jerky.
                camera.currentLookAheadOffSet.y = Mathf.SmoothDamp(camera.currentLookAheadOffSet.y, camera.targetLookAheadDistance, ref camera.LookAheadVelocity, camera.LookAheadSmoothTime);

                //Smooth out camera movement to make it look smooth
                Vector2 cameraPositionSmooth = Vector2.SmoothDamp(camera.RigPosition(), camera.cameraAreaPosition + camera.currentLookAheadOffSet + camera.CameraStaticLookAhead, ref camera.cameraSmoothVelocity, camera.MainCameraSmoothTime,
                    camera.CameraMainSmoothingMaxSpeed, Time.deltaTime);
                // The target is the band centre plus the eased look-ahead plus
                // CameraStaticLookAhead, and converting to Vector2 drops z. Only y is clamped,
                // after smoothing, so the limits win over the smoothing at the level edges.
                cameraPositionSmooth.y = Mathf.Clamp(cameraPositionSmooth.y, camera.worldBottomRightLimit.y, camera.worldTopLeftLimit.y);
                // Offset and shake are added after the clamp, so they are not limited by it.
                camera.PlaceRig(cameraPositionSmooth, camera.screenShaker.Update());
            }
        }

        /// <summary>
        /// Moves the rig from wherever it is on entry toward a target y over a set duration shaped
        /// by an easing curve, then hands control back.
        /// </summary>
        public class GoToPositionCameraState : JumpingCameraState
        {
            private Vector2 targetPosition;
            private Vector2 startPosition;
            private float movementLenght;
            private JumpingCameraState returnState;
            private AnimationCurve panEasing;
            private float StartTime;
            private float minSpeed;

            public GoToPositionCameraState(JumpGameCamera camera, float length, Vector2 targetPosition, JumpingCameraState returnState, AnimationCurve panEasing, float minSpeed = 0) : base(camera)
            {
                // Only y is copied, clamped to the limits that are current at construction.
                this.targetPosition.y = Mathf.Clamp(targetPosition.y, camera.worldBottomRightLimit.y, camera.worldTopLeftLimit.y);
                movementLenght = length;
                this.returnState = returnState;
                this.minSpeed = minSpeed;
                this.panEasing = panEasing;
            }

            public override void EnterState()
            {
                StartTime = Time.time;
                startPosition = camera.RigPosition();

                float distance = (startPosition - targetPosition).magnitude;

                // If covering the distance in the given time would average below minSpeed, the
                // duration is shortened so the pan averages exactly minSpeed. For example, a
                // distance of 6 over 3 s is 2 units per second; with minSpeed 4 the duration
                // becomes 1.5 s. With the default minSpeed of 0 this never applies.
                if ((distance / movementLenght) < minSpeed) {

                    movementLenght = distance / minSpeed;
                }

                // With no time to travel, control returns at once and returnState is re-entered.
                if (movementLenght == 0)
                {
                    camera.EnterCameraState(returnState);
                }
            }

            public override void Tick()
            {
                // Progress is the time since entry divided by the duration; the curve maps it to a
                // lerp factor, which Vector2.Lerp clamps to the range 0 to 1.
                float timePercent = (Time.time - StartTime) / movementLenght;
                Vector2 position = Vector2.Lerp(startPosition, targetPosition, panEasing.Evaluate(timePercent));
                position.y = Mathf.Clamp(position.y, camera.worldBottomRightLimit.y, camera.worldTopLeftLimit.y);
                camera.PlaceRig(position, camera.screenShaker.Update());

                // Handover happens after this frame's position is set, so the last frame lands on
                // the eased end point.
                if (timePercent >= 1.0f ) //gone all the length
                {
                    camera.EnterCameraState(returnState);             
                }
            }


        }

        /// <summary>
        /// Holds the position the rig had when the state was entered, less the offset and shake,
        /// re-clamped each frame, with offset and shake added on top again.
        /// </summary>
        public class StayOnPlaceState : JumpingCameraState
        {
            Vector2 startPosition;

            public StayOnPlaceState(JumpGameCamera camera) : base(camera)
            {
            }

            public override void EnterState()
            {
                startPosition = camera.RigPosition();
            }

            public override void Tick()
            {
                var position = startPosition;
                // Clamping every frame means a limit moved by MoveCameraBottomY or MoveCameraTopY
                // still pushes the held view.
                position.y = Mathf.Clamp(position.y, camera.worldBottomRightLimit.y, camera.worldTopLeftLimit.y);
                camera.PlaceRig(position, camera.screenShaker.Update());
            }
        }

        /// <summary>
        /// Leaves the transform untouched each frame, so the rig stays wherever it is and no shake
        /// is applied.
        /// </summary>
        public class StayOnPlaceStateBoundless : JumpingCameraState
        {
            public StayOnPlaceStateBoundless(JumpGameCamera camera) : base(camera)
            {
            }

            public override void EnterState()
            {

            }

            public override void Tick()
            {
  
            }
        }

        #endregion
    }
}
