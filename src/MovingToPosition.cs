using UnityEngine;

namespace TapBounce {
	/// <summary>
	/// Moves an object to a target position when triggered.
	/// </summary>
	public class MovingToPosition : MonoBehaviour {


		public Transform targetPosition;

		public ChangeCurve movementCurve;

		// Use this for initialization
		void Start () {
		
		}

		public void Move() {
			StartCoroutine(StaticCoroutines.MoveToWorldPosition(transform, targetPosition.position, movementCurve.Lenght, movementCurve.AnimationCurve));
		}
	}
}
