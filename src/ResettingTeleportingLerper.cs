/*
 * Moves the object from its start position toward targetTransform along movementCurve, then jumps
 * back to the start and repeats, invoking ResetEvent on each wrap. A cycle lasts distance divided
 * by speed, or Lenght when useLenghtForDeterminingSpeed is set. startPointInCurve offsets the
 * first cycle as a fraction of its length.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TapBounce {
	public class ResettingTeleportingLerper : MonoBehaviour {

		public Transform targetTransform;

		Vector3 startPoint;
		Vector3 targetPosition;

		Transform thisTransform;

		public AnimationCurve movementCurve;

		public float speed;
		public float startPointInCurve;

		public bool useLenghtForDeterminingSpeed = false;
		public float Lenght;

		float movementTime;
		float time;

		int cycleAmount = 0;

		public UnityEvent ResetEvent;

		// Use this for initialization
		void Start () {
			thisTransform = GetComponent<Transform>();

			targetPosition = targetTransform.position;
			startPoint = thisTransform.position;

			movementTime = (thisTransform.position - targetPosition).magnitude / speed;

			if (useLenghtForDeterminingSpeed) {
				movementTime = Lenght;
			}

			// A movementTime of 4 with startPointInCurve 0.25 starts at time 1, a quarter of the
			// way through.
			time = movementTime * startPointInCurve;
		}
		
		// Update is called once per frame
		void Update () {

			time += JumpingLevel.GamePlayDeltaTime;

			// Subtracting instead of zeroing keeps the leftover time, but only one cycle is
			// removed per frame, so a frame longer than a cycle evaluates the curve past 1.
			if (time > movementTime) {
				
				time -= movementTime;
				if (ResetEvent != null) {
					ResetEvent.Invoke();
				}
				
			}

			thisTransform.position = Vector3.Lerp(startPoint, targetPosition, (movementCurve.Evaluate(time / movementTime)));
				
		}

		void OnDrawGizmos() {

			Collider2D thisCollider = gameObject.GetComponentInChildren<Collider2D>();

			if (targetTransform != null) {

				if (thisCollider != null) {
					Color color = Color.green;

					color.a = 0.5f;
					Gizmos.color = color;

					Gizmos.DrawCube(targetTransform.position, thisCollider.bounds.size);
				}
			}
		}
	}
}
