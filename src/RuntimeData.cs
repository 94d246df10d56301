/*
 * Keeps session state in static fields: save data read on first use, plus the colour schemes,
 * level list and globals passed to or loaded by Setup. Setup must run before the lookups, and it
 * applies the saved volumes and mute to FMOD. Volume, mute and level-clear changes edit only the
 * in-memory save data until SavePlayerSaveData writes it out. Mute changes are also announced
 * through MuteStateChanged.
 */
using FMODUnity;
using System;
using System.Linq;
using UnityEngine;

namespace TapBounce
{
    //This class is used for managing temporary data through the game. it's also talks with the saving class
    public static class RuntimeData
    {
        public static bool hasBeenSetUp = false;
        public static LevelColorData[] gameColorSchemes;
        public static LevelData[] levelData;

        public static SaveData sessionSaveData;

        public static bool isTestBuild;

        public static GameGlobals GameGlobals;

        public static Action<bool> MuteStateChanged;

        /// <summary>
        /// Runs once before any member is first used, so sessionSaveData is filled before Setup or
        /// any setter touches it.
        /// </summary>
        static RuntimeData()
        {
            sessionSaveData = Saving.LoadData();
        }

        public static void SavePlayerSaveData()
        {
            Saving.SaveData(sessionSaveData, Saving.SavePath);
        }

        public static void Setup(LevelColorData[] gameColorSchemes, LevelData[] levelData)
        {
            RuntimeData.gameColorSchemes = gameColorSchemes;
            RuntimeData.levelData = levelData;

            GameGlobals = GameLevelDataList.LoadGlobalsAndroid();

            // Separate VCAs scale music and SFX, while muting the master bus silences everything
            // and leaves the stored volumes as they are.
            FMODUnity.RuntimeManager.GetVCA(Constants.MusicVCAPath).setVolume(sessionSaveData.MusicVolume);
            FMODUnity.RuntimeManager.GetVCA(Constants.SFXVCAPath).setVolume(sessionSaveData.SFXVolume);
            FMODUnity.RuntimeManager.GetBus(Constants.MasterBusPath).setMute(sessionSaveData.Mute);

            hasBeenSetUp = true;
        }

        public static void ChangeMusicVolume(float volume)
        {
            sessionSaveData.MusicVolume = volume;
            FMODUnity.RuntimeManager.GetVCA(Constants.MusicVCAPath).setVolume(volume);
        }

        public static void SetMute(bool isMuted)
        {
           sessionSaveData.Mute = isMuted;

            // Listeners are told before FMOD is muted.
            if (MuteStateChanged != null)
            {
                MuteStateChanged(isMuted);
            }

            FMODUnity.RuntimeManager.GetBus(Constants.MasterBusPath).setMute(isMuted);
        }

        public static void ChangeSFXVolume(float volume)
        {
            sessionSaveData.SFXVolume = volume;
            FMODUnity.RuntimeManager.GetVCA(Constants.SFXVCAPath).setVolume(volume);
        }

        public static void LevelCleared(int levelNumber)
        {
            if (sessionSaveData.clearedLevels.Contains(levelNumber))
            {
                return;
            }

            // Grows the array by one and appends the level, keeping the earlier order; duplicates
            // were already rejected above.
            int[] levels = new int[sessionSaveData.clearedLevels.Length + 1];
            for (int i = 0; i < sessionSaveData.clearedLevels.Length; i++)
            {
                levels[i] = sessionSaveData.clearedLevels[i];
            }
            levels[levels.Length - 1] = levelNumber;
            sessionSaveData.clearedLevels = levels;

        }

        /// <summary>
        /// A level is Cleared if it is listed, Unlocked if the level numbered one below it is
        /// listed, and otherwise Locked. For example, with {1, 2} cleared, level 3 is Unlocked and
        /// level 4 is Locked.
        /// </summary>
        public static LevelClearStatus GetLevelUnlockedData(int levelIndex)
        {
            if(sessionSaveData.clearedLevels.Contains(levelIndex))
            {
                return LevelClearStatus.Cleared;
            }
            else if(sessionSaveData.clearedLevels.Contains(levelIndex -1))
            {
                return LevelClearStatus.Unlocked;
            }
            else
            {
                return LevelClearStatus.Locked;
            }
        }

        public static int GetAmountOfLevelsLeft()
        {
            // With 27 levels and 5 stored entries this returns 22.
            return Constants.AmountOfLevelsInTheGame - sessionSaveData.clearedLevels.Length;
        }

        /// <summary>
        /// Returns the first scheme whose world matches, or null if none does.
        /// </summary>
        public static LevelColorData GetColorScheme(WorldColorSchemes worldScheme)
        {
            foreach (LevelColorData scheme in gameColorSchemes)
            {
                if (scheme.world == worldScheme)
                {
                    return scheme;
                }
            }
            return null;
        }

        public static int ChangeLevelBuildDisplayNumbers(int targetLevelBuildIndex)
        {
            // The main menu's build index shows as 0, and every other index is shown as is. This
            // reads GameGlobals, so Setup must already have run.
            if(targetLevelBuildIndex == GameGlobals.MainMenuIndex)
            {
                return 0;
            }
            else
            {
                return targetLevelBuildIndex;
            }
        }

        /// <summary>
        /// Linear search by build index; returns null when nothing matches.
        /// </summary>
        public static LevelData getLevelData(int levelIndex)
        {
            foreach(LevelData data in levelData)
            {
                if(data.buildIndex == levelIndex)
                {
                    return data;
                }
            }
            return null;
        }
    }

    [System.Serializable]
    public class LevelData
    {
        public int buildIndex;
        public WorldColorSchemes worldColorScheme;

        public LevelData(int buildIndex, WorldColorSchemes scheme)
        {
            this.buildIndex = buildIndex;
            worldColorScheme = scheme;
        }
    }
}
