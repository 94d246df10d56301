/*
 * Slides the object between its start position and TargetPoint when the arrow keys are pressed.
 * Start places it at the target unless isGoingLeft is set. Update reads keys only while
 * isInPosition is true, and MoveToPosition sets it back to true on arrival, so a new move cannot
 * start mid-move; since it defaults to false, no key is read until it is set true.
 */
using UnityEngine;
using System.Collections;

public class InputBasedMovement : MonoBehaviour {


	public float MovementSpeed;
	public Transform TargetPoint;
	public bool isGoingLeft = false;
	public bool isInPosition = false;

	private Vector3 targetPosition;
	private Vector3 startingPosition;

	// Use this for initialization
	void Start () {
		targetPosition = TargetPoint.position;
		startingPosition = transform.position;

		if (!isGoingLeft) {

			transform.position = targetPosition;
		}
	}
	
	// Update is called once per frame
	void Update () {

		if (isInPosition) {
			

			if (isGoingLeft && Input.GetKeyDown(KeyCode.RightArrow)) {

				isGoingLeft = false;

				isInPosition = false;

				StartCoroutine(MoveToPosition(transform.position, targetPosition, MovementSpeed));

			}

			else if (!isGoingLeft && Input.GetKeyDown(KeyCode.LeftArrow)) {

				isGoingLeft = true;

				isInPosition = false;

				StartCoroutine(MoveToPosition(transform.position, startingPosition, MovementSpeed));
			}
		}

	}


	/// <summary>
	/// Lenght is a duration in seconds of game-play time, not a speed; the final assignment also
	/// covers a zero or negative Lenght, where the loop never runs.
	/// </summary>
	IEnumerator MoveToPosition (Vector3 position, Vector3 targetPosition, float Lenght) {

		float t = 0;

		while (t < Lenght) {

			t += TapBounce.JumpingLevel.GamePlayDeltaTime;
			
			transform.position = Vector3.Lerp(position, targetPosition , t / Lenght);

			yield return null;

		}

		transform.position = targetPosition;

		isInPosition = true;
	}
}
