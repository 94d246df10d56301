/*
 * Rotate starts an eased turn of RotationAmount Euler degrees from the current rotation, without
 * stopping earlier rotation coroutines.
 */
using UnityEngine;

namespace TapBounce {
	public class RotatingComponent : MonoBehaviour {

		public Vector3 RotationAmount;

		public ChangeCurve rotationChange;

		public void Rotate () {
			StartCoroutine(StaticCoroutines.RotateToRotation(transform, transform.rotation.eulerAngles + RotationAmount, rotationChange.Lenght, rotationChange.AnimationCurve));
		}
	}
}
