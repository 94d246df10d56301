using UnityEngine;

namespace TapBounce{
	/// <summary>
	/// Plays the game's sound effects through FMOD: one-shots, the referenced wall sounds, the gameplay bus pause and the jump pitch.
	/// </summary>
	public static class SoundStatics{
		public static ReferencedSFXEvent[] GamesoundEvents;
		public static JumpDistancePitchSettings jumpPitchDistanceSettings;
		static Vector2 goalPosition;
		static float levelGoalDistance;

		public static string GetSoundEvent(SFXreference reference)
		{
			foreach(ReferencedSFXEvent soundEvent in GamesoundEvents)
			{
				if(soundEvent.eventReference == reference)
				{
					return soundEvent.SFXFmodEvent;
				}
			}
			return string.Empty;
		}

		public static void PlayOneShotSound(string soundEvent)
		{
			if(string.IsNullOrEmpty(soundEvent))
			{
				return;
			}
			FMODUnity.RuntimeManager.PlayOneShot(soundEvent);
		}

		public static void PauseGamePlaySounds(bool pause)
		{
			FMODUnity.RuntimeManager.GetBus(Constants.GamePlayBusPath).setPaused(pause);
		}

		/// <summary>
		/// Records how far the player starts from the goal, the distance at which the jump has its lowest pitch.
		/// </summary>
		public static void UpdateJumpPitchDistanceSettings(Vector2 goal, Vector2 player)
		{
			goalPosition = goal;
			levelGoalDistance = Vector2.Distance(goal, player);
		}

		/// <summary>
		/// Plays the jump with a pitch that rises from minPitch to maxPitch as the player nears the goal.
		/// </summary>
		public static void PlayJumpSound(string jumpEvent, Vector2 player)
		{
			if(string.IsNullOrEmpty(jumpEvent))
			{
				return;
			}
			float closeness = levelGoalDistance > 0 ? 1 - Vector2.Distance(goalPosition, player) / levelGoalDistance : 0;
			FMOD.Studio.EventInstance jump = FMODUnity.RuntimeManager.CreateInstance(jumpEvent);
			jump.setPitch(Mathf.Lerp(jumpPitchDistanceSettings.minPitch, jumpPitchDistanceSettings.maxPitch, closeness));
			jump.start();
			jump.release();
		}
	}
}
