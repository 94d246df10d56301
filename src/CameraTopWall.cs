/*
 * Eases this object toward a destination on the gameplay clock and pushes its height to the level
 * camera's top on every step. Each new move stops any running coroutine first.
 */
using System.Collections;
using UnityEngine;

namespace TapBounce{
	/// <summary>
	/// Object that sets the top boundary of the screen while it moves.
	/// </summary>
	public class CameraTopWall : MonoBehaviour{
		public void MoveToPosition(ChangeCurve movementCurve, Vector3 destination)
		{
			StopAllCoroutines();
			StartCoroutine(MoveHoldingCameraTop(destination, movementCurve.Lenght, movementCurve.AnimationCurve));
		}

		IEnumerator MoveHoldingCameraTop(Vector3 destination, float lenght, AnimationCurve easing)
		{
			float t = 0;
			Vector3 startLocation = transform.position;
			while(t < lenght)
			{
				t += JumpingLevel.GamePlayDeltaTime;
				transform.position = Vector3.LerpUnclamped(startLocation, destination, easing.Evaluate(t / lenght));
				JumpingLevel._currentLevel._camera.MoveCameraTopY(transform.position.y);
				yield return null;
			}
			// Sets the exact end, since the last step's time can pass lenght.
			transform.position = destination;
			JumpingLevel._currentLevel._camera.MoveCameraTopY(destination.y);
		}
	}
}
