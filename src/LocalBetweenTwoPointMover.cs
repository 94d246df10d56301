using UnityEngine;

namespace TapBounce {
	/// <summary>
	/// Object goes back and forth between its start point and a target point in local space, with a movement curve and length.
	/// </summary>

	public class LocalBetweenTwoPointMover : MonoBehaviour {

		public Transform targetTransform;

		protected Vector3 startPoint;
		protected Vector3 targetPosition;

		protected Transform thisTransform;

		public AnimationCurve movementCurve;

		public float movementLength;
		public float startTime;

		protected float time;

		// Use this for initialization
		protected virtual void Awake () {
			thisTransform = GetComponent<Transform>();

			targetPosition = transform.parent.InverseTransformPoint(targetTransform.position);
			startPoint = thisTransform.localPosition;

			time = startTime;

		}
		
		// Update is called once per frame
		protected virtual void Update () {

			time += JumpingLevel.GamePlayDeltaTime;

			thisTransform.localPosition = Vector3.Lerp(startPoint, targetPosition, (movementCurve.Evaluate(Mathf.PingPong(time, movementLength) / movementLength)));
				
		}

		void OnDrawGizmos() {

			Collider2D thisCollider = gameObject.GetComponentInChildren<Collider2D>();

			if (targetTransform != null) {

				if (thisCollider != null) {
					Gizmos.DrawCube(targetTransform.position, thisCollider.bounds.size);
				}
			}
		}
	}
}
