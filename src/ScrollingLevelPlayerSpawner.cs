/*
 * Spawner that hides each respawn behind a curtain. StartScene records the curtain's scale,
 * shrinks the curtain to zero and launches the player at once. On a respawn, LaunchPlayer holds
 * the camera and grows the curtain back after resetStartDelay. ResetObjects then fires the reset
 * event, moves the camera here and shrinks the curtain, and Launch sends the player off.
 */
using UnityEngine;

namespace TapBounce{
	public class ScrollingLevelPlayerSpawner : PlayerSpawner {
		public Transform resetCurtainTransform;
		/// <summary>
		/// Saved only in StartScene, so LaunchPlayer relies on StartScene having run first.
		/// </summary>
		Vector3 resetCurtainTransformStartScale;
		public float resetStartDelay;
		public ChangeCurve resetCurtainChangeCurve;
		public ChangeCurve resetCurtainFallingCurve;
		JumpingPlayer player;
		public UnityEngine.Events.UnityEvent resetGameEvent;
		public UnityEngine.Events.UnityEvent launchEvent;

		public override void StartScene(JumpingPlayer player)
		{
			resetCurtainTransformStartScale = resetCurtainTransform.localScale;
			resetCurtainTransform.GetComponent<SpriteRenderer>().enabled = true;
			resetCurtainTransform.localScale = Vector3.zero;
			this.player = player;
			Launch();
		}
		/// <summary>
		/// Ignores spawnDelay; the curtain curves set the timing instead.
		/// </summary>
		public override void LaunchPlayer(JumpingPlayer player, float spawnDelay)
		{
			JumpingLevel._currentLevel._camera.StayOnPlace();
			StartCoroutine(StaticCoroutines.ChangeSizeWithAddedTime(resetCurtainTransform,resetCurtainTransformStartScale,resetCurtainChangeCurve.Lenght,resetStartDelay,resetCurtainChangeCurve.AnimationCurve,ResetObjects));	
		}
		public void ResetObjects()
		{
			resetGameEvent.Invoke();
			JumpingLevel._currentLevel._camera.MoveToPosition(transform.position);
			JumpingLevel._currentLevel._camera.EnterGamePlayState();
			

			StartCoroutine(StaticCoroutines.ChangeSize(resetCurtainTransform,Vector3.zero,resetCurtainFallingCurve.Lenght,resetCurtainFallingCurve.AnimationCurve,Launch));
		}
		/// <summary>
		/// Works like the base LaunchPlayer, but skips the camera pan and the sound, uses a fixed
		/// 0.1 s delay and invokes launchEvent.
		/// </summary>
		void Launch()
		{
			if(spawningCollider == null)
			{
				spawningCollider = Physics2D.OverlapPoint(transform.position);
			}
			
			spawningCollider.enabled = false;

			StopAllCoroutines();

			player.transform.position = transform.position;
			launchEvent.Invoke();

			StartCoroutine(PlayerSpawningSequence(player,0.1f));
		}
	}
}
