/*
 * Moves the object around centerPoint on an ellipse with radii XRadius and YRadius, completing one
 * turn every RotationLenght seconds of game-play time from StartRotation degrees. Angle 0 lies
 * directly above the centre, and since x uses sine and y cosine, a rising angle moves clockwise.
 * The gizmo draws the ellipse as 20 straight segments.
 */
using UnityEngine;

namespace TapBounce {
	public class OrbitMover : MonoBehaviour {

		public Transform centerPoint;
		public float XRadius = 1;
		public float YRadius = 1;

		public float RotationLenght;

		float Speed;


		public float StartRotation = 0;

		Vector3 targetPosition;

		float Rotation = 0;

		// Use this for initialization
		void Start () {
			Rotation = StartRotation;

			// Degrees per second: a RotationLenght of 4 gives 90.
			Speed = 360 / RotationLenght; 
		}
		
		// Update is called once per frame
		void Update () {
			Rotation += Speed * JumpingLevel.GamePlayDeltaTime;

			// At 90 degrees sine is 1 and cosine 0, so the offset is (XRadius, 0).
			targetPosition.x = Mathf.Sin((Mathf.Deg2Rad * Rotation)) * XRadius;
			targetPosition.y = Mathf.Cos((Mathf.Deg2Rad * Rotation)) * YRadius;

			transform.position = centerPoint.position + targetPosition;
		}
		void OnDrawGizmos () {

			if (centerPoint == null) {
				return;
			}

			float amount = 20;

			float segmentRotation = 0;

			Gizmos.color = Color.red;


			Vector3 oldPosition = new Vector3(Mathf.Sin((Mathf.Deg2Rad * segmentRotation)) * XRadius, Mathf.Cos((Mathf.Deg2Rad * segmentRotation)) * YRadius);

			Vector3 nextPosition = Vector3.zero;

			for (int i = 0; i < amount; i ++) {
				segmentRotation += (360 / amount);

				nextPosition.x = Mathf.Sin((Mathf.Deg2Rad * segmentRotation)) * XRadius;
				nextPosition.y = Mathf.Cos((Mathf.Deg2Rad * segmentRotation)) * YRadius;

				Gizmos.DrawLine(oldPosition + centerPoint.position, nextPosition + centerPoint.position);

				oldPosition = nextPosition;

			}

		}
	}
}
