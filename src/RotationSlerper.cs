/*
 * Swings the object back and forth between its start rotation and that rotation plus
 * rotationAmount. It ping-pongs over rotationCurve.Lenght seconds each way with curve easing,
 * driven by Time.deltaTime rather than game-play time. The gizmo draws a 5-unit ray along
 * transform.up turned by the negated rotationAmount.
 */
using UnityEngine;

namespace TapBounce {
	public class RotationSlerper : MonoBehaviour {

		public ChangeCurve rotationCurve;

		public Vector3 rotationAmount;

		Quaternion startRotation;

		Quaternion endQuaternion;

		float time;

		void Start () {
			startRotation = transform.rotation;
			endQuaternion = Quaternion.Euler(startRotation.eulerAngles + rotationAmount);
		}

		protected void Update () {
			time += Time.deltaTime;

			transform.rotation = Quaternion.Slerp(startRotation, endQuaternion, rotationCurve.AnimationCurve.Evaluate(Mathf.PingPong(time, rotationCurve.Lenght)/rotationCurve.Lenght));
		}

		void OnDrawGizmos() {

			Quaternion currentRotation = transform.rotation;

			Quaternion finalRotation = Quaternion.Euler(-rotationAmount);

			Gizmos.DrawRay(new Ray (transform.position, (finalRotation * transform.up) * 5));
		}
	}
}
