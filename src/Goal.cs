/*
 * Level exit. When the player overlaps it, it raises the static goal event and plays a hit sound.
 * When GoalReachedParticles is set, it then runs a closing sequence: the player shrinks, moves to
 * the goal centre and spins, and the goal graphics shrink. When that sequence ends, the goal
 * explodes, waits AfterFinalSequenceWait and calls the overridable GoalChangeWaitDone, which loads
 * the next level. Without GoalReachedParticles, the level changes at once.
 */
using System.Collections.Generic;
using UnityEngine;


namespace TapBounce{
	public class Goal : OverlappingObject {
		public UnityEngine.ParticleSystem GoalReachedParticles;
		public UnityEngine.ParticleSystem GoalDisappearedParticles;
		public ChangeCurve playerDisappearCurve;
		public ChangeCurve playerMoveToCEnterCurve;
		public UnityEngine.Transform graphicsTransform;
		public ChangeCurve goalChangeSizeCurve;
		public ChangeCurve playerRotatioAcceleration;
		public Vector3 playerMaxRotation;
		public float AfterFinalSequenceWait;
		public ExplodeParticleSystem explosion;
		public ScreenShakeInfo explosionShake;
		[FMODUnity.EventRef]
		public string GoalHitSFX;
		[FMODUnity.EventRef]
		public string GoalFinalExlosionSFX;
		public override bool PlayerOverLapsWithThis()
		{
			
			PlayerReachedGoal();
			// Returns false after starting the goal sequence; the caller decides what false means.
			return false;
		}
		protected void Start()
		{
			Vector2 startPositionV2 = transform.position;
			// Needs JumpingLevel._currentLevel.player, which JumpingLevel.Awake sets only when
			// InitializeGameplay is on.
			Vector2 playerPositionV2 = JumpingLevel._currentLevel.player.transform.position;

			SoundStatics.UpdateJumpPitchDistanceSettings(startPositionV2,playerPositionV2);
		}
		public virtual void PlayerReachedGoal()
		{
			JumpingLevel.PlayerReachedGoal();
			SoundStatics.PlayOneShotSound(GoalHitSFX);
			if(GoalReachedParticles != null)
			{
				GoalReachedParticles.Play();
				List<IIteratorSequence> sequence = new List<IIteratorSequence>();
				Transform playerTransform = JumpingLevel._currentLevel.player.transform;
				sequence.Add(new ChangeScaleIterator(playerDisappearCurve.Lenght,playerDisappearCurve.AnimationCurve,Vector3.zero,playerTransform));
				sequence.Add(new MoveToPosition(playerMoveToCEnterCurve.Lenght,playerMoveToCEnterCurve.AnimationCurve,playerTransform.position,transform.position,playerTransform));
				sequence.Add(new ChangeScaleIterator(goalChangeSizeCurve.Lenght,goalChangeSizeCurve.AnimationCurve,Vector3.zero,graphicsTransform));
				// Expects the player object to carry an AcceleratingRotator.
				AcceleratingRotator playerRotator = playerTransform.GetComponent<AcceleratingRotator>();
				playerRotator.StartRotating(playerRotatioAcceleration,playerMaxRotation);
				// GoalSequenceDone runs as the callback once the sequence ends.
				StartCoroutine(StaticCoroutines.IterateThroughAllIterators(sequence,GoalSequenceDone));
			}else{
				JumpingLevel._currentLevel.ChangeToNextLevel();
			}
			
		}
		void GoalSequenceDone()
		{
			explosion.Explode(Vector3.zero);
			SoundStatics.PlayOneShotSound(GoalFinalExlosionSFX);
			if(GoalDisappearedParticles != null)
			{
				GoalDisappearedParticles.Play();
			}
			StartCoroutine(StaticCoroutines.WaitBeforeDoingSomething(AfterFinalSequenceWait,GoalChangeWaitDone));
		}
		/// <summary>
		/// FinalLevelGoal overrides this to change the curtain curve and hide the digits.
		/// </summary>
		protected virtual void GoalChangeWaitDone()
		{
			JumpingLevel._currentLevel.ChangeToNextLevel();
		}
		
	}
}
