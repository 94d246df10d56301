/*
 * Bounces like BouncableWall, but first flags the collision info as hurt for this frame, and plays
 * no sound or particle because BounceEffect is empty.
 */
using UnityEngine;
using TapBounce;

public class KillingBouncaleWall : BouncableWall {

	public override Vector2 GetBounceVelocity(Vector2 inputVelocity, Vector2 normal, Vector2 hitPosition, Bounds playerBounds, ref Controller2D.CollisionInfo info)
	{
		info.gotHurtDuringFrame = true;
		return base.GetBounceVelocity(inputVelocity, normal, hitPosition, playerBounds, ref info);
	}

	public override void BounceEffect(Vector2 hitPosition, Vector2 normal, Bounds playerBounds)
	{ }
}
