using UnityEngine;

namespace TapBounce{
	/// <summary>
	/// The bouncing player: once launched it falls under gravity on the gameplay clock, jumps toward the tapped side,
	/// bounces off walls through its Controller2D, dies on hazards and is relaunched by the level's spawner.
	/// </summary>
	[RequireComponent(typeof(Controller2D))]
	public class JumpingPlayer : MonoBehaviour{
		public static float GamePlayTimeDilation = 1f;
		public static float PlayerWidth;
		static float inputBlockTime;
		static float inputBlockDirection;

		/// <summary>
		/// A jump's velocity; x points toward the tapped side.
		/// </summary>
		public Vector2 jumpVelocity = new Vector2(6, 12);
		public float gravity = -30f;
		[FMODUnity.EventRef]
		public string JumpSFX;
		public PlayerDeathInfo playerDeathInfo;
		public PlayerAffectingWind playerWind;
		public Vector2 velocity;
		public bool isLaunched;
		Controller2D controller;

		void Awake()
		{
			controller = GetComponent<Controller2D>();
			PlayerWidth = GetComponent<BoxCollider2D>().bounds.size.x;
			inputBlockTime = 0;
			JumpingLevel.PlayerReachedGoalEvent += ReachedGoal;
		}

		/// <summary>
		/// Ignores taps for length seconds of gameplay time: every tap when direction is 0, else only taps against it.
		/// </summary>
		public static void AddInputBlockTime(float length, float direction)
		{
			inputBlockTime = Mathf.Max(inputBlockTime, length);
			inputBlockDirection = direction;
		}

		public void Launch(Vector2 velocity)
		{
			this.velocity = velocity;
			isLaunched = true;
		}

		void Update()
		{
			if(!isLaunched)
			{
				return;
			}
			float deltaTime = JumpingLevel.GamePlayDeltaTime;
			inputBlockTime -= deltaTime;
			if(MobileInput.InputGot && JumpingLevel.isGameRunning)
			{
				float side = MobileInput.isInputLeft ? -1 : 1;
				if(inputBlockTime <= 0 || (inputBlockDirection != 0 && side == Mathf.Sign(inputBlockDirection)))
				{
					velocity = new Vector2(side * jumpVelocity.x, jumpVelocity.y);
					SoundStatics.PlayJumpSound(JumpSFX, transform.position);
				}
			}
			velocity.y += gravity * deltaTime;
			Vector2 wind = playerWind.isTakingEffect ? playerWind.affection : Vector2.zero;
			velocity = controller.Move(velocity + wind * deltaTime, deltaTime);
			if(controller.collisions.gotHurtDuringFrame)
			{
				Die();
			}
		}

		void OnTriggerEnter2D(Collider2D other)
		{
			OverlappingObject overlappingObject = other.GetComponent<OverlappingObject>();
			if(isLaunched && overlappingObject != null && overlappingObject.PlayerOverLapsWithThis())
			{
				Die();
			}
		}

		void Die()
		{
			isLaunched = false;
			velocity = Vector2.zero;
			JumpingLevel._currentLevel.PlayerHasDied();
			JumpingLevel._currentLevel.playerSpawner.LaunchPlayer(this, playerDeathInfo.respawnTime);
		}

		void ReachedGoal()
		{
			isLaunched = false;
		}
	}
}
