using UnityEngine;
using UnityEngine.Events;
 namespace TapBounce {
	/// <summary>
	/// Bouncable wall that invokes an event on every bounce.
	/// </summary>
	public class BouncableWallWithEvent : BouncableWall {

		public UnityEvent BounceEvent;

		public override void BounceEffect(Vector2 hitPosition, Vector2 normal, Bounds playerBounds)
		{
		 	base.BounceEffect(hitPosition, normal, playerBounds);
		 	if (BounceEvent != null) {
		 		BounceEvent.Invoke();
		 	}
		 }

	}
}
