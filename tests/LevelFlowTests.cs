/*
 * Runs whole-game flows against the example scenes: booting through the splash, entering and
 * clearing levels, finishing the game, pausing, and the save data behind progress and sound
 * settings. Each test starts from the shared constructor's reset engine and empty temporary save
 * folder. From there it boots the splash, plays the first level up to the launch, or calls the
 * runtime data directly. Frames are advanced with Run and Seconds. Assertions read the active
 * build index, the audio runtime's playing instances, buses and VCAs, and what Saving reads back
 * from disk, often side by side with the session copy.
 */
using System.Linq;
using Example;
using FMODUnity;
using TapBounce;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace GameTests
{
    public class LevelFlowTests : EngineTest
    {
        /// <summary>
        /// Build index of the active scene: the splash is 0, and the tests compare it with the
        /// GameScenes indices.
        /// </summary>
        static int ActiveScene { get { return SceneManager.GetActiveScene().buildIndex; } }
        /// <summary>
        /// True when any audio instance for this event path exists and is still playing; a stopped
        /// instance with the same path does not count.
        /// </summary>
        static bool Playing(string path) { return RuntimeManager.Instances.Any(i => i.Path == path && i.Playing); }

        [Fact]
        public void BootAppliesTheSavedSoundSettingsAndLoadsTheMainMenu()
        {
            // The session copy must be reloaded after writing, because the shared constructor
            // loaded it before this file existed.
            Saving.SaveData(new SaveData { MusicVolume = 0.3f, SFXVolume = 0.6f, Mute = true }, Saving.SavePath);
            RuntimeData.sessionSaveData = Saving.LoadData();
            Boot();
            // One frame after the splash loads, it has already moved on to the main menu and
            // applied the settings.
            Run(1);
            Assert.Equal(GameScenes.MainMenu, ActiveScene);
            Assert.Equal(27, RuntimeData.levelData.Length);
            Assert.Equal(WorldColorSchemes.World2, RuntimeData.getLevelData(GameScenes.SecondLevel).worldColorScheme);
            Assert.Equal(0.3f, RuntimeManager.VCAs[Constants.MusicVCAPath].Volume);
            Assert.Equal(0.6f, RuntimeManager.VCAs[Constants.SFXVCAPath].Volume);
            // Mute is applied on the master bus, separately from the two VCA volumes.
            Assert.True(RuntimeManager.Buses[Constants.MasterBusPath].Muted);
        }

        [Fact]
        public void ALevelOpenedFirstGoesThroughTheSplashThenStartsAndLaunchesThePlayer()
        {
            GameScenes.RegisterAll();
            // The level is loaded directly while playerHasVisitedSplashScreen is still false from
            // the shared constructor.
            EngineLoop.LoadSceneNow(GameScenes.FirstLevel);
            Run(1);
            // After one frame the splash (index 0) is active instead; a second frame brings back
            // the requested level.
            Assert.Equal(0, ActiveScene);
            Run(1);
            Assert.Equal(GameScenes.FirstLevel, ActiveScene);
            JumpingPlayer player = JumpingLevel._currentLevel.player;
            Assert.NotNull(player);
            Assert.True(Playing(GameScenes.WorldMusic[0]));
            Assert.False(player.isLaunched);
            // 30 frames is the wait before the launch, the same count PlayLevel uses.
            Run(30);
            Assert.True(player.isLaunched);
            // By now the level's index has been written to disk as the last room, not only held in
            // session data.
            Assert.Equal(GameScenes.FirstLevel, Saving.LoadData().lastRoomIndex);
        }

        [Fact]
        public void ReachingTheGoalClearsTheLevelAndTransitionsToTheNextWorld()
        {
            JumpingLevel level = PlayLevel();
            // The text is found before the goal is touched; after the clear it should show the
            // next level's number.
            var digits = Object.FindObjectOfType<TextMeshProUGUI>();
            level.player.transform.position = Object.FindObjectOfType<Goal>().transform.position;
            // Two frames are enough for the goal to catch the player and stop its launch.
            Run(2);
            Assert.False(level.player.isLaunched);
            Seconds(1.2f);
            // Concat accepts the clear from either the saved file or the session data.
            Assert.Contains(GameScenes.FirstLevel, Saving.LoadData().clearedLevels.Concat(RuntimeData.sessionSaveData.clearedLevels));
            Assert.True(Playing(GameScenes.WorldMusic[1]));
            Assert.False(Playing(GameScenes.WorldMusic[0]));
            Assert.Equal(GameScenes.WorldBackgrounds[1], level.levelColorScheme.backGround);
            Assert.Equal(GameScenes.SecondLevel.ToString(), digits.text);
            Seconds(1f);
            Assert.Equal(GameScenes.SecondLevel, ActiveScene);
            Assert.Equal(GameScenes.WorldBackgrounds[1], JumpingLevel._currentLevel.levelColorScheme.backGround);
            // Exactly one world-2 music instance: the new scene does not start a second copy of
            // the music already switched to during the clear.
            Assert.Equal(1, RuntimeManager.Instances.Count(i => i.Path == GameScenes.WorldMusic[1]));
            Assert.Empty(EngineLoop.Errors);
        }

        [Fact]
        public void TheFinalGoalCompletesTheGameAndTheMenuShowsTheCompletedBackground()
        {
            Boot();
            ChangeCurve slowCurtain = Curve(1.5f);
            // Scene 48 gets a World3 level whose ordinary goal is deactivated and replaced by a
            // final goal at (0, 3) with a 1.5 s curtain.
            Scene(() =>
            {
                GameScenes.BuildLevel(WorldColorSchemes.World3);
                Object.FindObjectOfType<Goal>().gameObject.SetActive(false);
                GameScenes.BuildGoal<FinalLevelGoal>(new Vector3(0, 3, 0)).overrideMainMenuCurtainFallCurve = slowCurtain;
            }, 48);
            Run(30);
            JumpingLevel._currentLevel.player.transform.position = new Vector3(0, 3, 0);
            // 1.5 s after the touch the game is marked complete and the text is hidden, but scene
            // 48 is still active; 1.2 s more reaches the menu.
            Seconds(1.5f);
            Assert.True(RuntimeData.sessionSaveData.GameHasBeenCompleted);
            Assert.False(Object.FindObjectOfType<TextMeshProUGUI>().enabled);
            Assert.Equal(48, ActiveScene);
            Seconds(1.2f);
            Assert.Equal(GameScenes.MainMenu, ActiveScene);
            // The menu holds exactly one background easer, and after completion it is the one
            // flagged for a completed game.
            Assert.True(GameObject.FindObjectsOfType<FlaggedBackgroundEasing>().Single().enableOnGameHasBeenCompleted);
            Assert.True(Saving.LoadData().GameHasBeenCompleted);
        }

        [Fact]
        public void TheMainMenuStartsItsMusicAndShowsTheBackgroundForAnUnfinishedGame()
        {
            Boot();
            Run(1);
            Assert.IsType<MainMenuLevel>(JumpingLevel._currentLevel);
            Assert.True(Playing(GameScenes.MenuMusic));
            // With the fresh save the game is unfinished, so the single background easer is not
            // the completed-game one.
            Assert.False(Object.FindObjectsOfType<FlaggedBackgroundEasing>().Single().enableOnGameHasBeenCompleted);
            JumpingLevel._currentLevel.ChangeToLevel(GameScenes.FirstLevel);
            Seconds(1f);
            Assert.Equal(GameScenes.FirstLevel, ActiveScene);
            Assert.True(Playing(GameScenes.WorldMusic[0]));
        }

        [Fact]
        public void EscapeTogglesThePauseOfTimeGameplaySoundsAndListeners()
        {
            JumpingLevel level = PlayLevel();
            bool? told = null;
            // The handler keeps the event's argument, which is false on pausing and true on
            // resuming.
            JumpingLevel.GameIsPaused += running => told = running;
            Input.PressKey(KeyCode.Escape);
            Run(1);
            Input.ReleaseKey(KeyCode.Escape);
            // Pausing stops the time scale and pauses the gameplay bus.
            Assert.Equal(0f, Time.timeScale);
            Assert.True(RuntimeManager.Buses[Constants.GamePlayBusPath].Paused);
            Assert.False(told);
            Vector3 frozen = level.player.transform.position;
            Vector2 velocity = level.player.velocity;
            int sounds = RuntimeManager.Instances.Count;
            // A tap and ten frames while paused must leave position, velocity and the count of
            // audio instances unchanged.
            Input.Tap(new Vector2(100, 960));
            Run(10);
            Assert.Equal(frozen, level.player.transform.position);
            Assert.Equal(velocity, level.player.velocity);
            Assert.Equal(sounds, RuntimeManager.Instances.Count);
            Input.PressKey(KeyCode.Escape);
            Run(1);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(RuntimeManager.Buses[Constants.GamePlayBusPath].Paused);
            Assert.True(told);
            // While a scene change is under way, PauseGame has no effect and the game keeps
            // running.
            JumpingLevel.SceneChangingSequenceGoing = true;
            JumpingLevel.PauseGame();
            Assert.True(JumpingLevel.isGameRunning);
        }

        [Fact]
        public void ProgressAndSettingsFollowTheirRulesAndSurviveASaveAndLoad()
        {
            Boot();
            // Clearing 22 twice shows that a duplicate is dropped and the first order is kept.
            RuntimeData.LevelCleared(22);
            RuntimeData.LevelCleared(23);
            RuntimeData.LevelCleared(22);
            Assert.Equal(new[] { 22, 23 }, RuntimeData.sessionSaveData.clearedLevels);
            Assert.Equal(LevelClearStatus.Cleared, RuntimeData.GetLevelUnlockedData(23));
            // The level right after a cleared one is unlocked; the one after that, 25, stays
            // locked.
            Assert.Equal(LevelClearStatus.Unlocked, RuntimeData.GetLevelUnlockedData(24));
            Assert.Equal(LevelClearStatus.Locked, RuntimeData.GetLevelUnlockedData(25));
            // 25 left: the 27 levels minus the two cleared.
            Assert.Equal(25, RuntimeData.GetAmountOfLevelsLeft());
            Assert.Null(RuntimeData.getLevelData(GameScenes.MainMenu));
            Assert.Equal(GameScenes.WorldMusic[2], RuntimeData.GetColorScheme(WorldColorSchemes.World3).backgroundMusic);
            // The main menu displays as 0, while an index such as 31 comes back unchanged.
            Assert.Equal(0, RuntimeData.ChangeLevelBuildDisplayNumbers(GameScenes.MainMenu));
            Assert.Equal(31, RuntimeData.ChangeLevelBuildDisplayNumbers(31));
            RuntimeData.ChangeMusicVolume(0.25f);
            RuntimeData.ChangeSFXVolume(0.5f);
            bool mutedWhenTold = true;
            // The callback records the master bus state at the moment it is told; reading false
            // shows listeners hear of the change before the bus is muted.
            RuntimeData.MuteStateChanged = muted => mutedWhenTold = RuntimeManager.Buses[Constants.MasterBusPath].Muted;
            RuntimeData.SetMute(true);
            RuntimeData.MuteStateChanged = null;
            Assert.False(mutedWhenTold);
            Assert.True(RuntimeManager.Buses[Constants.MasterBusPath].Muted);
            Assert.Equal(0.25f, RuntimeManager.VCAs[Constants.MusicVCAPath].Volume);
            // The session data is saved explicitly, then read back from disk to check clears, SFX
            // volume and mute.
            RuntimeData.SavePlayerSaveData();
            SaveData loaded = Saving.LoadData();
            Assert.Equal(new[] { 22, 23 }, loaded.clearedLevels);
            Assert.Equal(0.5f, loaded.SFXVolume);
            Assert.True(loaded.Mute);
        }

        [Fact]
        public void WithoutASaveTheDataIsFreshWithFullVolumes()
        {
            // The shared constructor points persistentDataPath at a new empty temporary folder, so
            // nothing has been saved yet.
            SaveData fresh = Saving.LoadData();
            Assert.Equal(1f, fresh.MusicVolume);
            Assert.Equal(1f, fresh.SFXVolume);
            Assert.Empty(fresh.clearedLevels);
        }
    }
}
