using UnityEngine;
namespace TapBounce {
	/// <summary>
	/// Allows obstacle to move along a rail and follow the players movement with some delay
	/// </summary>
	public class PlayerRailFollower : MonoBehaviour {
		public Transform RightMostPoint;
		public Transform CenterPoint;

		float width;

		public float acceleration;
		public float maxSpeed;

		float currentX;
		Transform targetToFollow;

		float currentVelocity;

		public float NoAccelerationZone;
		public float NoAccelerationSpeed;

		// Use this for initialization
		void Start () {

			width = Mathf.Abs(CenterPoint.position.x - RightMostPoint.position.x);

			targetToFollow = JumpingLevel._currentLevel.player.transform;

			currentX = transform.position.x;
		}

		// Update is called once per frame
		void Update () {

			float targetDistanceFromThis = targetToFollow.position.x - transform.position.x;

			targetDistanceFromThis = Mathf.Clamp(targetDistanceFromThis, -NoAccelerationZone, NoAccelerationZone);


			currentVelocity += acceleration * Time.deltaTime * targetDistanceFromThis;

			currentVelocity = Mathf.Clamp(currentVelocity, -maxSpeed, maxSpeed);

			currentX = Mathf.Clamp(currentX + currentVelocity * Time.deltaTime, CenterPoint.position.x - width, CenterPoint.position.x + width);

			transform.position = new Vector3(currentX, CenterPoint.position.y, CenterPoint.position.z);

		}
	}
}
