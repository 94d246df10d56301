using UnityEngine;

namespace TapBounce {
	/// <summary>
	/// Caches the world positions of a set of transforms as a path.
	/// </summary>
	public class PathInWorld : MonoBehaviour {

		public Transform[] transformsToGoTo;

		[HideInInspector]
		public Vector3[] pathPoints;
		
		void Awake () {
			
			pathPoints = new Vector3[transformsToGoTo.Length];

			for (int i = 0; i < transformsToGoTo.Length; i ++) {

				pathPoints[i] = transformsToGoTo[i].position;

			}

		}

		void OnDrawGizmos () {
			for (int i = 0; i < transformsToGoTo.Length; i ++) {
				Gizmos.DrawLine(transformsToGoTo[i].position, transformsToGoTo[(i + 1)% transformsToGoTo.Length].position);
			}
		}
	}
	
}
