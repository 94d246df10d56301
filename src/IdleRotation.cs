/*
 * Spins the object by RotationVector degrees per second. It spins only while a renderer on it is
 * visible, because the visibility callbacks turn enabled on and off.
 */
using UnityEngine;

namespace TapBounce{
	public class IdleRotation : MonoBehaviour {
		public Vector3 RotationVector;
		public Vector3 RotationRandomness = Vector3.zero;
		// Update is called once per frame
		void Update () {
			transform.Rotate(RotationVector*Time.deltaTime);
		}
		void OnBecameVisible()
		{
			enabled = true;
		}
		void OnBecameInvisible()
		{
			enabled = false;
		}
	}
}
