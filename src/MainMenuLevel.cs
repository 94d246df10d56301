/*
 * Main menu version of JumpingLevel. Its Awake replaces the base one without calling it, so no
 * player is spawned and the static events are not cleared. It records the menu's build index,
 * initializes the camera on this transform, keeps only the backgrounds whose Initialize returns
 * true, and plays LevelBackgroundMusic. The empty Update override turns off Escape pausing and
 * GamePlayDeltaTime updates in the menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;



namespace TapBounce{
public class MainMenuLevel : JumpingLevel {
	public override void Awake()
	{
		Cursor.visible = true;
		isGameRunning = true;
		Time.timeScale = 1f;
		SceneChangingSequenceGoing = false;
		levelColorScheme = GetComponent<ColorScheme>();
		if(!playerHasVisitedSplashScreen)
		{
			startLevel = SceneManager.GetActiveScene().buildIndex;
			SceneManager.LoadScene(0);
		}else{
			RuntimeData.GameGlobals.MainMenuIndex = SceneManager.GetActiveScene().buildIndex;
			_currentLevel = this;
			sceneChangingSystem =  FindObjectOfType<UILevelChangeSystem>();
			_camera = FindObjectOfType<JumpGameCamera>();
			_camera.Initialize(transform);
			foreach(MainMenuBackgroundEasing background in FindObjectsOfType<MainMenuBackgroundEasing>())
			{
				background.gameObject.SetActive(background.Initialize());
			}
			levelParticleSystemPool = new ParticleSystemPool();
			// The start sequence gets the empty StartGamePlay as its callback.
			sceneChangingSystem.SceneStartSequence(StartGamePlay);
			BackGroundMusic.SwitchToMusic(LevelBackgroundMusic);
			SoundStatics.PauseGamePlaySounds(false);
			RuntimeData.SavePlayerSaveData();

			
		}
	
	}
	protected override  void Update()
	{
		
	}
	void StartGamePlay()
	{
		
	}

}
}
