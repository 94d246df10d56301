/*
 * Moves an obstacle among three world positions captured once in Awake: its own start,
 * targetTransform and warningTransform. Activate, Warn and Retract each animate there with their
 * own ChangeCurve length and curve. Each first stops all coroutines, so the newest command
 * replaces one still running. The Instantly overrides jump straight there. Moving the marker
 * transforms after Awake has no effect.
 */
using UnityEngine;

namespace TapBounce {
	/// <summary>
	/// Moves an obstacle between its start, warning and retracted positions.
	/// </summary>
	public class JerkingMovement : FlippableObstacle {

		public ChangeCurve SpikeMovementEasing;
		public ChangeCurve RetractionEasing;
		public ChangeCurve WarningEasing;


		public Transform targetTransform;
		public Transform warningTransform;

		Vector3 startPoint;
		Vector3 targetPoint;
		Vector3 warningPoint;

		/// <summary>
		/// Active means back at the Awake position; cool down is the target point and warning is
		/// the warning point.
		/// </summary>
		public override void InstantlyActivate() {
			transform.position = startPoint;
		}

		public override void InstantlyCoolDown() {
			transform.position = targetPoint;
		}

		public override void InstantlyWarn() {
			transform.position = warningPoint;
		}

		void Awake () {
			startPoint = transform.position;
			targetPoint = targetTransform.position;
			warningPoint = warningTransform.position;

		}

		public void Retract() {
			StopAllCoroutines();

			StartCoroutine(StaticCoroutines.MoveToWorldPosition(transform, targetPoint, RetractionEasing.Lenght, RetractionEasing.AnimationCurve));
		}

		public void Warn() {
			StopAllCoroutines();

			StartCoroutine(StaticCoroutines.MoveToWorldPosition(transform, warningPoint, WarningEasing.Lenght, WarningEasing.AnimationCurve));
		}

		public void Activate () {
			StopAllCoroutines();

			StartCoroutine(StaticCoroutines.MoveToWorldPosition(transform, startPoint, SpikeMovementEasing.Lenght, SpikeMovementEasing.AnimationCurve));
		}

		/// <summary>
		/// Draws collider-sized cubes at both markers; the warning cube is red, and the red colour
		/// carries over to the target cube on later draws.
		/// </summary>
		void OnDrawGizmos() {

			Collider2D thisCollider = gameObject.GetComponent<Collider2D>();

			if (targetTransform != null) {

				if (thisCollider != null) {
					Gizmos.DrawCube(targetTransform.position, thisCollider.bounds.size);
				}
			}

			if (warningTransform != null) {
				
				if (thisCollider != null) {
					Gizmos.color = Color.red;
					Gizmos.DrawCube(warningTransform.position, thisCollider.bounds.size);
				}
			}
		}
	}
}
