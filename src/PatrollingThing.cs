using UnityEngine;

namespace TapBounce {
	/// <summary>
	/// Moves an object between a set of points.
	/// </summary>
	public class PatrollingThing : MonoBehaviour {

		public Transform[] patrolPoints;

		public int currentPointIndex = 0;

		private float lastPointReachedT;
		private float currentTimeToNextPoint;

		public float Speed = 1;

		// Use this for initialization
		void Start () {

			lastPointReachedT = Time.time;//originalPoint

			currentTimeToNextPoint = (patrolPoints[currentPointIndex % patrolPoints.Length].position - patrolPoints[(currentPointIndex + 1) % patrolPoints.Length].position).magnitude / Speed;

		}

		// Update is called once per frame
		void Update () {

			float timeUpToNow = Time.time - lastPointReachedT;

			float T = timeUpToNow / currentTimeToNextPoint;

			if (T > 1) {

				currentPointIndex = currentPointIndex + 1;//so go to next point, and update next end time.

				currentTimeToNextPoint = (patrolPoints[currentPointIndex % patrolPoints.Length].position - patrolPoints[(currentPointIndex + 1) % patrolPoints.Length].position).magnitude / Speed;

				lastPointReachedT = Time.time - (T - 1) / T * timeUpToNow;

				timeUpToNow = Time.time - lastPointReachedT;

				T = timeUpToNow / currentTimeToNextPoint;

			}

			transform.position = Vector3.Lerp(patrolPoints[currentPointIndex % patrolPoints.Length].position, patrolPoints[(currentPointIndex + 1)% patrolPoints.Length].position, T);

		}



	}
}
