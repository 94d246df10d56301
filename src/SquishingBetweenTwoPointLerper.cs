/*
 * Ping-pongs the object in world space using Time.deltaTime and squashes it while it overlaps its
 * start area. As x-scale shrinks, y-scale grows by the inverse factor, keeping their product
 * constant. Awake shifts startPoint left by the collider width divided by
 * ExtraDistanceFromPointToStop.
 */
using UnityEngine;

namespace TapBounce {
	public class SquishingBetweenTwoPointLerper : BetweenTwoPointLerper {

		protected Vector3 startScale;
		protected Bounds startBounds;

		public float ExtraDistanceFromPointToStop;

		float ratio;

		protected Vector3 LeftMostPoint;
		protected Vector3 RightMostPoint;


		// Use this for initialization
		protected override void Awake () {

			base.Awake();

			startScale = transform.localScale;
			startBounds = GetComponent<Collider2D>().bounds;

			// A width of 2 and a divisor of 4 shift the start 0.5 to the left.
			startPoint.x -= (startBounds.size.x / ExtraDistanceFromPointToStop);
		}
		
		// Update is called once per frame
		protected override void Update () {
			time += Time.deltaTime;

			ratio = (Mathf.PingPong(time, movementLength) / movementLength);
			thisTransform.position = Vector3.Lerp(startPoint + new Vector3(startBounds.size.x/2, 0, 0), targetPosition, (movementCurve.Evaluate(ratio)));
				
			//update scale according to bounds

			float width = startPoint.x + startBounds.size.x - thisTransform.position.x;

			// With startScale (1,1) and width half the start size, newX is 0.5 and newY 2.
			if (width > 0) {

				float newX = (1 - (width / startBounds.size.x)) * startScale.x;
				float newY = startScale.y / (newX / startScale.x);

				transform.localScale = new Vector3 (newX, newY, startScale.z);


			} else {

				thisTransform.localScale = startScale;

			}
		}
	}
}
