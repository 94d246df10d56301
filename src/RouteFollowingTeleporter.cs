/*
 * Moves the object along patrolPoints at Speed, one segment at a time. After the last point it
 * jumps back to the first and invokes resetEvent, so the last-to-first segment is never travelled.
 * startTime is a fraction of the whole route's duration and pre-advances time, which the Update
 * loop consumes on the first frame.
 */
using UnityEngine;
using UnityEngine.Events;

namespace TapBounce {
	public class RouteFollowingTeleporter : MonoBehaviour {
		public Transform[] patrolPoints;

		public int currentPointIndex = 0;

		private float lastPointReachedT;
		private float currentTimeToNextPoint;

		public float startTime;
		public float Speed = 1;

		public UnityEvent resetEvent;

		float time;

		// Use this for initialization
		void Start () {

			float timeForFirstCycle = 0;

			for (int i = 0; i < patrolPoints.Length - 1; i++) {
				timeForFirstCycle += ((patrolPoints[i].position - patrolPoints[(i + 1)].position).magnitude) / Speed;
			}

			 

			time = (timeForFirstCycle * startTime); 

			currentTimeToNextPoint = (patrolPoints[currentPointIndex % patrolPoints.Length].position - patrolPoints[(currentPointIndex + 1) % patrolPoints.Length].position).magnitude / Speed;

		}

		void NextPoint () {
			currentPointIndex = currentPointIndex + 1;//so go to next point, and update next end time

			time -= currentTimeToNextPoint;

			// With 4 points, finishing segment 2 to 3 makes the index 3, and 3 + 1 is at least 4,
			// so the route restarts at 0.
			if (currentPointIndex + 1 >= patrolPoints.Length) {
				currentPointIndex = 0;

				if (resetEvent != null) {
					resetEvent.Invoke();
				}
			}

			currentTimeToNextPoint = (patrolPoints[currentPointIndex].position - patrolPoints[currentPointIndex + 1].position).magnitude / Speed;
		}

		// Update is called once per frame
		void Update () {

			time += Time.deltaTime;

			float T = time / currentTimeToNextPoint;

			// A loop rather than a single check lets one long frame, or a large startTime, skip
			// several segments.
			while (T > 1) {

				NextPoint();
	
				T = time / currentTimeToNextPoint;

			}

			transform.position = Vector3.Lerp(patrolPoints[currentPointIndex].position, patrolPoints[currentPointIndex + 1].position, T);

		}
	}
}
