/*
 * Works out the velocity a player gets on hitting this wall and plays the wall's impact sound and
 * particle. GetBounceVelocity branches on the collision normal. A normal with any vertical part
 * reflects the velocity, scales it by verticalBounceMultiplier, may block input, applies friction
 * when the vertical result is zero, and adds a push along the normal. A purely horizontal normal
 * reflects a velocity scaled by reflectionRate and adds a horizontal push, unless the horizontal
 * speed is nearly zero. Start fetches the pooled particle system and resolves the sound event, so
 * BounceEffect relies on Start having run.
 */
using UnityEngine;

 namespace TapBounce {
	/// <summary>
	/// A wall the player bounces off, with a sound and particle effect on impact.
	/// </summary>
	public class BouncableWall : MonoBehaviour
	{
	    /// <summary>
	    /// The x part is the push from side walls and the y part the push from floors and ceilings;
	    /// each is multiplied by the matching component of the normal, so the push points away from
	    /// the surface.
	    /// </summary>
	    public Vector2 baseBounceStrength = new Vector2(300, 100);
	    public Vector2 reflectionRate = Vector2.one;
	    public Vector2 verticalBounceMultiplier = Vector2.one;
	    public float friction = 300;
	    public float howLongToBlockInput = 0.05f;
	    public ParticleSystemID impactParticleID;
		private ParticleSystem impactParticle;
		public bool blockInputForTime = true;

		public SFXreference wallImpactSFXReference = SFXreference.NormalWallBounce;
		string wallImpactSound;

		/// <summary>
		/// gets the bounce velocity for use as player velocity.
		/// </summary>
	    public virtual Vector2 GetBounceVelocity(Vector2 inputVelocity, Vector2 normal, Vector2 hitPosition, Bounds playerBounds, ref Controller2D.CollisionInfo info)
	    {
	        // Any non-zero y takes this branch, including a diagonal normal; only y is scaled
	        // below, so the normal's x part is added unscaled.
	        if (normal.y != 0)
	        {
	            var bounceDirectionVector = normal;
	            bounceDirectionVector.y *= baseBounceStrength.y;

	            var resultVelocityVectorF = Vector2.Reflect(inputVelocity, normal);
	            resultVelocityVectorF.y *= verticalBounceMultiplier.y;
	            resultVelocityVectorF.x *= verticalBounceMultiplier.x;

	            if (blockInputForTime)
	            {
	                JumpingPlayer.AddInputBlockTime(howLongToBlockInput, normal.x);
	            }


	            // Friction applies only when the reflected vertical speed is exactly zero, and it
	            // moves x toward zero without crossing it: x 10, friction 300, deltaTime 0.02
	            // gives 4, while x 5 clamps to 0.
	            if (resultVelocityVectorF.y == 0 && resultVelocityVectorF.x != 0)
	            {
	                float sign = Mathf.Sign(resultVelocityVectorF.x);
	                if (sign > 0)
	                {
	                    resultVelocityVectorF.x = Mathf.Clamp(resultVelocityVectorF.x - friction * Time.deltaTime, 0, Mathf.Infinity);
	                }
	                else
	                {
	                    resultVelocityVectorF.x = Mathf.Clamp(resultVelocityVectorF.x + friction * Time.deltaTime, Mathf.NegativeInfinity, 0);
	                }
	            }

	            BounceEffect(hitPosition, normal, playerBounds);
	            return resultVelocityVectorF + bounceDirectionVector;
	        }

	        // On a side wall, horizontal speed under 0.1 is zeroed with no push and no effect, so
	        // a resting player is not bounced.
	        if (Mathf.Abs(inputVelocity.x) < 0.1f)
	        {
	            return new Vector2(0, inputVelocity.y);
	        }
        
	        var bounceVector = normal;
	        bounceVector.x *= baseBounceStrength.x;
	        // Scaling happens before reflection: input (-5,2), rate (1,1), normal (1,0) and
	        // strength x 300 reflect to (5,2), then the push gives (305,2).
	        inputVelocity.x *= reflectionRate.x;
	        inputVelocity.y *= reflectionRate.y;
	        BounceEffect(hitPosition, normal, playerBounds);
	        return Vector2.Reflect(inputVelocity, normal) + bounceVector;
	    }

		void Start () {
			impactParticle = JumpingLevel._currentLevel.levelParticleSystemPool.RequestParticleSystem(impactParticleID);
			
			wallImpactSound = SoundStatics.GetSoundEvent(wallImpactSFXReference);
		}
		public virtual void BounceEffect(Vector2 hitPosition, Vector2 normal, Bounds playerBounds)
		 {
		 	SoundStatics.PlayOneShotSound(wallImpactSound);

		 	if (impactParticle == null) {
		 		return;
		 	}

		 	// The particle sits on the contact line but is centred on the player: floor and
		 	// ceiling hits take the player's centre x, side hits its centre y.
		 	if (normal.y != 0) {
		 		hitPosition.x = playerBounds.center.x;
		 	} else {
		 		hitPosition.y = playerBounds.center.y;
		 	}

		 	impactParticle.transform.position = hitPosition;
		 	impactParticle.transform.up = normal;
		 	impactParticle.Play();

		 }



	}
}
