/*
 * Scene controller for gameplay levels, reached through the static _currentLevel. Awake resets
 * static state that survives scene loads and sends the game to the splash scene (index 0) until
 * that scene has run. After that, Awake spawns the player, sets up the camera and spawner and
 * plays the scene start sequence, which calls StartGameplay to hand the player to the spawner.
 * Level changes go through ChangeToLevel, which SceneChangingSequenceGoing limits to one per
 * scene. PauseGame and the static events let other objects react to pause, death and reaching the
 * goal.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TapBounce{
	public class JumpingLevel : MonoBehaviour {

		public GameObject playerPrefab;
		public PlayerSpawner playerSpawner;
		public JumpingPlayer player;
		[HideInInspector]
		public JumpGameCamera _camera;
		[FMODUnity.EventRef]
		public string LevelBackgroundMusic;
		/// <summary>
		/// Set in Awake once the splash scene has run. Other scripts reach the camera, the player
		/// and level changes through it.
		/// </summary>
		public static JumpingLevel _currentLevel;
		public static bool playerHasVisitedSplashScreen = false;
		/// <summary>
		/// Build index of the scene that redirected to the splash scene. SplashScreen loads that
		/// scene back, and a value of 0 makes it load the main menu.
		/// </summary>
		public static int startLevel = 0;
		/// <summary>
		/// Set when a level change starts and cleared in the next scene's Awake. While it is set,
		/// pausing and further level changes are blocked.
		/// </summary>
		public static bool SceneChangingSequenceGoing = false;
		public ColorScheme levelColorScheme;
		public ParticleSystemPool levelParticleSystemPool;
		public UILevelChangeSystem sceneChangingSystem;
		public bool InitializeGameplay = true;
		public bool ChangeMusicRightAfterTransition = true;
		//gloabl pause flag. can be used by sub classes to do something only is the game is not paused
		public static bool isGameRunning = true;
		/// <summary>
		/// Time.deltaTime scaled by JumpingPlayer.GamePlayTimeDilation, refreshed in each Update.
		/// For example, 0.016 with dilation 0.5 gives 0.008. It is 0 while paused, because
		/// timeScale is then 0.
		/// </summary>
		public static float GamePlayDeltaTime = 1;
		public static event System.Action PlayerDeath;
		public static event System.Action PlayerReachedGoalEvent;
		public static event System.Action<bool> GameIsPaused;
		/// <summary>
		/// Base state that holds its level. GamePlayState implements both hooks with empty bodies.
		/// </summary>
		public abstract class LevelState
		{
			public JumpingLevel level;
			public abstract void EnterState();
			public abstract void ExitState();
			public LevelState(JumpingLevel level)
			{
				this.level = level;
			}
		}

		public class GamePlayState :LevelState
		{

			public GamePlayState(JumpingLevel level):base(level)
			{
				
			}
			public override void EnterState()
			{
				
			}
			public override void ExitState()
			{
				
			}	
		}

		public virtual void Awake()
		{
			//clear all events ffrom the game pausables/. they are always added into the awake phase
			PlayerDeath = null;
			PlayerReachedGoalEvent = null;
			GameIsPaused = null;
			Cursor.visible = false;
			// Static fields keep their values across scene loads, so the pause and transition
			// flags left by the previous scene are reset here.
			JumpingLevel.isGameRunning = true;
			Time.timeScale = 1f;
			JumpingLevel.SceneChangingSequenceGoing = false;
			levelColorScheme = GetComponent<ColorScheme>();
			if(!playerHasVisitedSplashScreen)
			{
				// Remembers this scene so the splash scene can return to it after its setup.
				startLevel = SceneManager.GetActiveScene().buildIndex;
				SceneManager.LoadScene(0);
			}else{
				_currentLevel = this;
				sceneChangingSystem =  FindObjectOfType<UILevelChangeSystem>();
				levelParticleSystemPool = new ParticleSystemPool();

				// Music follows the colour scheme only when the level has a ColorScheme and
				// RuntimeData knows that scheme.
				if(levelColorScheme != null)
				{
					LevelColorData colorData = RuntimeData.GetColorScheme(levelColorScheme.schemeID);
					if(colorData != null)
					{
						BackGroundMusic.SwitchToMusic(colorData.backgroundMusic);
					}
				}
				SoundStatics.PauseGamePlaySounds(false);
				if(InitializeGameplay)
				{
					GameObject playerObject = Instantiate(playerPrefab,transform.position,Quaternion.identity);
					JumpingPlayer player = playerObject.GetComponent<JumpingPlayer>();
					_camera = Camera.main.GetComponent<JumpGameCamera>();
					_camera.Initialize(player.transform);
					this.player = player;
					if(playerSpawner == null)
					{
						playerSpawner = GetComponentInChildren<PlayerSpawner>();
					}
					if(playerSpawner != null)
					{
						playerSpawner.Initialize();
					}
					
					// StartGameplay runs as the callback of the start sequence, and the room index
					// is saved right away.
					sceneChangingSystem.SceneStartSequence(StartGameplay);
					RuntimeData.sessionSaveData.lastRoomIndex = SceneManager.GetActiveScene().buildIndex;
					RuntimeData.SavePlayerSaveData();
				}

				
			}

		}
		/// <summary>
		/// Searches the whole scene for a spawner if Awake found none among the children.
		/// </summary>
		void StartGameplay()
		{
			
			_camera.EnterGamePlayState();
			if(playerSpawner == null)
			{
				playerSpawner = FindObjectOfType<PlayerSpawner>();
			}
			playerSpawner.StartScene(player);
		}
		public void PlayerHasDied()
		{
			if (PlayerDeath!= null)
			{
				PlayerDeath();
			}
			
		
		}
		public static void PlayerReachedGoal()
		{
			if(PlayerReachedGoalEvent!= null)
			{
				PlayerReachedGoalEvent();
			}
		}
		public static void PauseGame()
		{
			if(SceneChangingSequenceGoing)
			{
				return;
			}
			// Each call toggles the state, so the same call both pauses and resumes. The call is
			// ignored during a level change.
			isGameRunning = !isGameRunning;
			if(!isGameRunning)
			{
				Time.timeScale = 0;
			}else{
				Time.timeScale = 1f;
			}
			SoundStatics.PauseGamePlaySounds(!isGameRunning);
			if(GameIsPaused != null)
			{
				// The argument is the running state, so true means the game has just resumed.
				GameIsPaused(isGameRunning);
			}
		}
		public void ChangeToLevel(int target, bool isGoalTransition = true,bool showDigits = true)
		{
			if(SceneChangingSequenceGoing)
			{
				return;
			}
			LevelData targetLevelData = RuntimeData.getLevelData(target);
			WorldColorSchemes targetColorScheme = levelColorScheme.schemeID;
			bool shouldSwitchColorSchemeMidTransition = false;
			// Set before the transition starts, so a second request is dropped until the next
			// scene's Awake clears the flag.
			SceneChangingSequenceGoing = true;
			// Without level data for the target, the current scheme is kept and no switch is
			// requested in the middle of the transition.
			if(targetLevelData != null)
			{
				targetColorScheme = targetLevelData.worldColorScheme;
				if(targetColorScheme != levelColorScheme.schemeID)
				{
					shouldSwitchColorSchemeMidTransition = true;
					LevelColorData colorData = RuntimeData.GetColorScheme(targetLevelData.worldColorScheme);
					// Music switches now only when ChangeMusicRightAfterTransition is on.
					// Otherwise, the next scene's Awake picks the music from its own scheme.
					if(colorData != null && ChangeMusicRightAfterTransition)
					{
						BackGroundMusic.SwitchToMusic(colorData.backgroundMusic);
					}
				}
			}
			sceneChangingSystem.LevelTransition(new SceneTransitionInformation(target,targetColorScheme,shouldSwitchColorSchemeMidTransition,isGoalTransition,showDigits));
		}
		public void ChangeToNextLevel()
		{
			// Marks the current build index as cleared and targets the next index in build order.
			RuntimeData.LevelCleared(SceneManager.GetActiveScene().buildIndex);
			ChangeToLevel(SceneManager.GetActiveScene().buildIndex+1);
		}
		/// <summary>
		/// showDigits comes first here, the reverse of ChangeToLevel's parameter order.
		/// </summary>
		public void ChangeToNextLevel(bool showDigits,bool isGoalTransition = true)
		{
			RuntimeData.LevelCleared(SceneManager.GetActiveScene().buildIndex);
			ChangeToLevel(SceneManager.GetActiveScene().buildIndex+1,isGoalTransition,showDigits);
		}
		protected virtual void Update()
		{
			GamePlayDeltaTime = Time.deltaTime*JumpingPlayer.GamePlayTimeDilation;
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				PauseGame();
			}
		}
	}
}
