/*
 * Startup scene. It copies the particles, colours, sounds and pitch settings set in the inspector
 * into static holders and loads level data into RuntimeData. It then marks the splash as visited
 * and loads the scene that sent the player here, or the MainMenu scene when startLevel is 0.
 */
using UnityEngine;

namespace TapBounce{
public class SplashScreen : MonoBehaviour {
	public PoolableParticleSystemPrefab[] poolableParticleSystems;
	public LevelColorData[] levelColorDatas;
	public ReferencedSFXEvent[] gamesoundEvents;
	public JumpDistancePitchSettings JumpPitchSettings;
	LevelData[] listData;
	public bool isTestBuild;
	public void Awake()
	{
		RuntimeData.isTestBuild = isTestBuild;
		SoundStatics.GamesoundEvents = gamesoundEvents;
		SoundStatics.jumpPitchDistanceSettings = JumpPitchSettings;
		ParticleSystemPool.PreloadedPrefabs = poolableParticleSystems;
		listData = GameLevelDataList.LoadLevelData();
		RuntimeData.Setup(levelColorDatas,listData);
		Cursor.visible = false;
		// Must be set before the next scene loads, or that scene's level Awake would send the game
		// back here.
		JumpingLevel.playerHasVisitedSplashScreen = true;
		if(JumpingLevel.startLevel != 0)
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene(JumpingLevel.startLevel);
		}else{
			UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
		}

		
		
		
	}
}
}
