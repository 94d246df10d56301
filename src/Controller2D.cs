using UnityEngine;

namespace TapBounce{
	/// <summary>
	/// Moves the player's box collider through the level's solid colliders with rays cast from its edges.
	/// A BouncableWall that is hit gives the new velocity; any other collider stops the motion into it.
	/// </summary>
	[RequireComponent(typeof(BoxCollider2D))]
	public class Controller2D : MonoBehaviour{
		public struct CollisionInfo{
			public bool above, below, left, right;
			public bool gotHurtDuringFrame;

			public void Reset()
			{
				above = below = left = right = false;
				gotHurtDuringFrame = false;
			}
		}

		public LayerMask collisionMask = -1;
		public int raysPerSide = 3;
		const float skinWidth = 0.015f;
		public CollisionInfo collisions;
		public BoxCollider2D boxCollider;

		void Awake()
		{
			boxCollider = GetComponent<BoxCollider2D>();
		}

		/// <summary>
		/// Moves by velocity over deltaTime, first along x and then along y, and returns the velocity after any hits.
		/// </summary>
		public Vector2 Move(Vector2 velocity, float deltaTime)
		{
			collisions.Reset();
			Vector2 displacement = velocity * deltaTime;
			if(displacement.x != 0)
			{
				displacement.x = Sweep(displacement.x, true, ref velocity);
				transform.position += new Vector3(displacement.x, 0, 0);
			}
			if(displacement.y != 0)
			{
				displacement.y = Sweep(displacement.y, false, ref velocity);
				transform.position += new Vector3(0, displacement.y, 0);
			}
			return velocity;
		}

		float Sweep(float amount, bool horizontal, ref Vector2 velocity)
		{
			Bounds bounds = boxCollider.bounds;
			bounds.Expand(skinWidth * -2);
			float direction = Mathf.Sign(amount);
			Vector2 rayDirection = horizontal ? new Vector2(direction, 0) : new Vector2(0, direction);
			float rayLength = Mathf.Abs(amount) + skinWidth;
			RaycastHit2D closest = new RaycastHit2D();
			for(int i = 0; i < raysPerSide; i++)
			{
				float along = raysPerSide > 1 ? (float)i / (raysPerSide - 1) : 0.5f;
				Vector2 origin = horizontal
					? new Vector2(direction > 0 ? bounds.max.x : bounds.min.x, Mathf.Lerp(bounds.min.y, bounds.max.y, along))
					: new Vector2(Mathf.Lerp(bounds.min.x, bounds.max.x, along), direction > 0 ? bounds.max.y : bounds.min.y);
				foreach(RaycastHit2D hit in Physics2D.RaycastAll(origin, rayDirection, rayLength, collisionMask))
				{
					// Triggers, the player's own collider and colliders the ray starts inside do not block.
					if(hit.collider.isTrigger || hit.collider == boxCollider || hit.distance == 0)
					{
						continue;
					}
					if(!closest || hit.distance < closest.distance)
					{
						closest = hit;
					}
					break;
				}
			}
			if(!closest)
			{
				return amount;
			}
			if(horizontal)
			{
				collisions.left = direction < 0;
				collisions.right = direction > 0;
			}else{
				collisions.below = direction < 0;
				collisions.above = direction > 0;
			}
			BouncableWall wall = closest.collider.GetComponent<BouncableWall>();
			if(wall != null)
			{
				velocity = wall.GetBounceVelocity(velocity, closest.normal, closest.point, boxCollider.bounds, ref collisions);
			}else if(horizontal){
				velocity.x = 0;
			}else{
				velocity.y = 0;
			}
			return (closest.distance - skinWidth) * direction;
		}
	}
}
