/*
 * Opening spawner for the first level, which links three stages through callbacks. StartScene
 * parks the camera, shuts the player's eye, fires the explosion and screen shake, then runs a wait
 * and moves Goal to goalPosition. ExplosionDone pans the camera to CameraTarget and waits for the
 * length of the pan. CameraPanDone fires the UnityEvent, launches the player with zero velocity
 * and opens the eye.
 */
using System.Collections.Generic;
using UnityEngine;


namespace TapBounce{
	public class FirstLevelSpawner : PlayerSpawner {
		public float StartExplosionLenght;
		public Transform goalPosition;
		public Transform Goal;
		public ChangeCurve movementCurve;
		public ParticleSystem StartExplosionParticle;
		public ScreenShakeInfo StartExplosionScreenShake;
		public ChangeCurve FollowUpCameraPan;
		public Transform CameraStartPosition;
		public Transform CameraTarget;
		public ChangeCurve playerEyeOpeningCurve;
		[FMODUnity.EventRef]
		public string StartExplosionSFX;
		[FMODUnity.EventRef]
		public string CameraPanDoneSFX;
		public UnityEngine.Events.UnityEvent CameraPanDoneEvent;
		/// <summary>
		/// Stored in StartScene so that CameraPanDone, which takes no arguments, can reach the
		/// player.
		/// </summary>
		JumpingPlayer player;
		InteractiveEye playerEye;

		/// <summary>
		/// Does not call the base StartScene, so this level skips the usual LaunchPlayer path with
		/// its collider and delay.
		/// </summary>
		public override void StartScene(JumpingPlayer player)
		{
			JumpingLevel._currentLevel._camera.MoveAndStayOnPlace(CameraStartPosition.position);
			this.player = player;
			playerEye = player.gameObject.GetComponentInChildren<InteractiveEye>();
			playerEye.ShutEye();
			player.transform.position = transform.position;
			List<IIteratorSequence> sequence = new List<IIteratorSequence>();
			StartExplosionParticle.Play();
			SoundStatics.PlayOneShotSound(StartExplosionSFX);
			JumpingLevel._currentLevel._camera.AddScreenShake(StartExplosionScreenShake);
			sequence.Add(new IterateThroughTime(StartExplosionLenght));
			sequence.Add(new MoveToPosition(movementCurve.Lenght,movementCurve.AnimationCurve,Goal.position,goalPosition.position,Goal));
			StartCoroutine(StaticCoroutines.IterateThroughAllIterators(sequence, ExplosionDone));
		}
		public void ExplosionDone()
		{
			List<IIteratorSequence> sequence = new List<IIteratorSequence>();
			// The wait matches the pan length, so CameraPanDone runs as the pan ends.
			sequence.Add(new IterateThroughTime(FollowUpCameraPan.Lenght));
			JumpingLevel._currentLevel._camera.PlayerDeathCameraPan(FollowUpCameraPan.Lenght,CameraTarget.position,FollowUpCameraPan.AnimationCurve,0.1f);
			StartCoroutine(StaticCoroutines.IterateSequentiallyThroughIterators(sequence,CameraPanDone));
		}
		public void CameraPanDone()
		{
			CameraPanDoneEvent.Invoke();
			player.Launch(Vector2.zero);
			JumpingLevel._currentLevel._camera.EnterGamePlayState();
			playerEye.OpenEye(playerEyeOpeningCurve,1);
			SoundStatics.PlayOneShotSound(CameraPanDoneSFX);
		}

	}

	/// <summary>
	/// A sequence step that finishes once the elapsed time reaches its length. With length 1.5,
	/// Tick(1.4) returns false and Tick(1.5) returns true.
	/// </summary>
	public class IterateThroughTime : IIteratorSequence
	{
		float lenght;
		public IterateThroughTime(float lenght)
		{
			this.lenght = lenght;
		}
		public bool Tick(float TimeSinceStart)
		{
			if(TimeSinceStart >= lenght)
			{
				return true;
			}
			return false;
		}
	}
}
