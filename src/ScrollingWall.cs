/*
 * Bottom boundary of the screen. On every PlayerLaunchedEvent it snaps back to its start and eases
 * up toward targetPosition, pushing the camera's bottom to cameraBound each frame; it stops when
 * the goal is reached. It subscribes to the static events in Start and unsubscribes in OnDestroy,
 * so a destroyed wall is no longer called. The graphics scale is reset on each launch.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
namespace TapBounce {

	/// <summary>
	/// Object that sets the bottom boundary of the screen
	/// </summary>
	public class ScrollingWall : MonoBehaviour {

		public Transform cameraBound;

		public Transform targetPosition;

		Vector3 targetPoint;
		Vector3 startPosition;

		Vector3 startSize;

		public ChangeCurve movementCurve;

		public Transform graphicsTransform;
		public ParticleSystem graphicsParticles;

		public ChangeCurve resetSizeChangeCurve;

		void Start () {

			JumpingLevel.PlayerReachedGoalEvent+=StopOnPlayerGoalReached;
			PlayerSpawner.PlayerLaunchedEvent += ResetOnPlayerDeath;

			startPosition = transform.position;

			Collider2D thisCollider = GetComponent<Collider2D>();
						
			// Lowers the target by half the collider's half-height, a quarter of its height, using
			// world bounds read once at Start.
			targetPoint = new Vector3(targetPosition.position.x, targetPosition.position.y - (thisCollider.bounds.extents.y /2), targetPosition.position.z);

			startSize = graphicsTransform.localScale;
		}

		void OnDestroy () {
			JumpingLevel.PlayerReachedGoalEvent -= StopOnPlayerGoalReached;
			PlayerSpawner.PlayerLaunchedEvent -= ResetOnPlayerDeath;
		}

		public void ResetOnPlayerDeath () {

			StopAllCoroutines();

			transform.position = startPosition;

			StartCoroutine(ScrollToWorldPosition(transform, cameraBound, targetPoint, movementCurve.Lenght, movementCurve.AnimationCurve));

			graphicsTransform.localScale = startSize;
		}

		void StopOnPlayerGoalReached () {
			StopAllCoroutines();
		}

		/// <summary>
		/// Waits one frame before moving, then uses LerpUnclamped so curve values outside 0 to 1
		/// overshoot. It updates the camera bottom every step, then snaps to the destination and
		/// runs the optional callback.
		/// </summary>
		public static IEnumerator ScrollToWorldPosition(Transform transform, Transform cameraBound, Vector3 destination, float lenght,
			AnimationCurve easing, System.Action callback = null) {
			
			var t = 0f;
			var startLocation = transform.position;

			yield return null;

			while (t < lenght) {
				t += JumpingLevel.GamePlayDeltaTime;
				transform.position = Vector3.LerpUnclamped(startLocation, destination, easing.Evaluate(t / lenght));
				JumpingLevel._currentLevel._camera.MoveCameraBottomY(cameraBound.position.y);
				yield return null;
			}

			transform.position = destination;

			if (callback != null) {
				callback();
			}

		}


		/// <summary>
		/// Unlike ResetOnPlayerDeath, this only restores position and camera bottom and starts no
		/// scroll.
		/// </summary>
		public void ResetObjectOnPlayerDeath() {

			StopAllCoroutines();

			transform.position = startPosition;

			JumpingLevel._currentLevel._camera.MoveCameraBottomY(startPosition.y);

		}
	}
}
