/*
 * Spawn point that places the player, pans the camera to it and launches the player after a delay.
 * LaunchPlayer starts PlayerSpawningSequence, which blocks input briefly, raises the static
 * PlayerLaunchedEvent and launches the player with launchVelocity. After a second delay, the
 * sequence turns the spawning collider back on. Initialize clears the event's subscribers for the
 * new scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace TapBounce{
	public class PlayerSpawner : MonoBehaviour {
		public ParticleSystem spawnParticles;
		public Collider2D spawningCollider;
		public Vector2 launchVelocity;
		public float InputBlockingLenght = 0.05f;
		public static event System.Action PlayerLaunchedEvent;
		[FMODUnity.EventRef]
		public string SpawnInitializeSFX;


		public virtual void Initialize()
		{
			PlayerLaunchedEvent = null;
		}
		public virtual void LaunchPlayer (JumpingPlayer player, float spawnDelay)
		{
			if(spawningCollider == null)
			{
				// When no collider is assigned, takes whichever 2D collider overlaps the spawn
				// point.
				spawningCollider = Physics2D.OverlapPoint(transform.position);
			}
			JumpingLevel._currentLevel._camera.PlayerDeathCameraPan(player.playerDeathInfo.respawnTime,transform.position,player.playerDeathInfo.deathCameraPanEasing,player.playerDeathInfo.minCameraPanSpeed);
			spawningCollider.enabled = false;

			// Cancels an unfinished sequence on this component so a new respawn starts fresh.
			StopAllCoroutines();

			player.transform.position = transform.position;

			SoundStatics.PlayOneShotSound(SpawnInitializeSFX);

			StartCoroutine(PlayerSpawningSequence(player,spawnDelay));
		}

		public virtual void StartScene(JumpingPlayer player)
		{	
			LaunchPlayer(player,0.1f);
		}
		public void ActivateLaunchPlayerEvent()
		{
			if (PlayerLaunchedEvent != null) 
			{
				PlayerLaunchedEvent();
			}
		}
		protected IEnumerator PlayerSpawningSequence(JumpingPlayer player, float spawnDelay)
		{
			float t = 0;
			yield return new WaitForEndOfFrame();
			// With spawnDelay 0.1, the launch comes about 0.1 s after the end-of-frame wait, and
			// the collider comes back about 0.1 s after that.
			while(t < spawnDelay)
			{
				t+= Time.deltaTime;
				yield return null;
			}
			JumpingPlayer.AddInputBlockTime(InputBlockingLenght,0f);
			if (PlayerLaunchedEvent != null) 
			{
				PlayerLaunchedEvent();
			}
			player.Launch(launchVelocity);

			spawnParticles.Play();
			t = 0;
			while(t < spawnDelay)
			{
				t+= Time.deltaTime;
				yield return null;
			}
			spawningCollider.enabled = true;
			
			

			yield return null;
		}

	}
}
