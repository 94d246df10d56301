// The start: boots the game in the engine stand-in, plays from the menu through two levels with a fixed
// tap schedule, and prints what happens.
using System;
using System.IO;
using System.Linq;
using FMODUnity;
using TapBounce;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
    public static class Program
    {
        /// <summary>
        /// frame prefixes log lines; lastScene starts at -1 so the first Watch reports the splash;
        /// each *Seen value is a cursor into a log that only grows.
        /// </summary>
        static int frame, lastScene = -1, oneShotsSeen, instancesSeen, clearedSeen, deaths, bounces, goals;

        public static int Main(string[] args)
        {
            // Takes the data folder from the first argument or a temp subfolder, and deletes it so
            // Saving.LoadData finds no save and returns fresh data.
            Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "tap-bounce-example");
            if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
            RuntimeData.sessionSaveData = Saving.LoadData();
            // Scenes must be registered before index 0 can be loaded.
            GameScenes.RegisterAll();
            EngineLoop.LoadSceneNow(0);
            Watch();
            Run(30);
            Say("menu button: level " + GameScenes.FirstLevel);
            // Stands in for the menu button by asking the current level to change scenes.
            JumpingLevel._currentLevel.ChangeToLevel(GameScenes.FirstLevel);
            Run(120);
            // First try: a tap to the right jumps into the spike.
            Tap(false); Run(60);
            // After the respawn: left to the wall, bounce back, then up to the goal.
            Tap(true); Run(12);
            Tap(true); Run(12);
            Tap(false); Run(240);
            Say("saved progress: cleared " + string.Join(",", Saving.LoadData().clearedLevels) + ", last room " + Saving.LoadData().lastRoomIndex);
            // Success needs the second level to be active, exactly one death, at least one bounce,
            // exactly one goal and no logged engine errors.
            bool done = SceneManager.GetActiveScene().buildIndex == GameScenes.SecondLevel && deaths == 1 && bounces > 0 && goals == 1 && EngineLoop.Errors.Count == 0;
            Say(done ? "done" : "FAILED: expected one death, a bounce and one goal on the way to level " + GameScenes.SecondLevel + ", without script errors");
            return done ? 0 : 1;
        }

        static void Say(string text) { Console.WriteLine("[frame " + frame + "] " + text); }

        static void Tap(bool left)
        {
            // Taps at a quarter or three quarters of the screen width, so MobileInput's half-width
            // test reads the tap as left or right.
            Input.Tap(new Vector2(left ? Screen.width * 0.25f : Screen.width * 0.75f, Screen.height / 2f));
            Say("tap " + (left ? "left" : "right"));
        }

        static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                EngineLoop.Frame();
                frame++;
                Watch();
            }
        }

        /// <summary>Prints what changed in the last frame: the scene, sounds and music, and cleared levels.</summary>
        static void Watch()
        {
            Scene scene = SceneManager.GetActiveScene();
            if (scene.buildIndex != lastScene)
            {
                lastScene = scene.buildIndex;
                Say("scene loaded: " + scene.name);
                // On every scene change that has a level player, new handlers are subscribed, and
                // each one captures that scene's player for its messages.
                if (JumpingLevel._currentLevel != null && JumpingLevel._currentLevel.player != null)
                {
                    JumpingPlayer player = JumpingLevel._currentLevel.player;
                    JumpingLevel.PlayerDeath += () => { deaths++; Say("player died at " + player.transform.position); };
                    JumpingLevel.PlayerReachedGoalEvent += () => { goals++; Say("goal reached"); };
                    PlayerSpawner.PlayerLaunchedEvent += () => Say("player launched from the spawner");
                    Say("colours: background " + JumpingLevel._currentLevel.levelColorScheme.backGround);
                }
            }
            // Prints only the entries added since the last call, and counts a one-shot as a bounce
            // when it equals the wall-bounce path.
            for (; oneShotsSeen < RuntimeManager.OneShots.Count; oneShotsSeen++)
            {
                string sound = RuntimeManager.OneShots[oneShotsSeen];
                if (sound == GameScenes.WallBounceSFX) bounces++;
                Say(sound == GameScenes.WallBounceSFX ? "bounce off a wall at " + JumpingLevel._currentLevel.player.transform.position : "sound " + sound);
            }
            for (; instancesSeen < RuntimeManager.Instances.Count; instancesSeen++)
            {
                InstanceRecord instance = RuntimeManager.Instances[instancesSeen];
                // Music is told apart from other sounds by its path prefix; other sounds print
                // with their pitch.
                Say(instance.Path.StartsWith("event:/Music") ? "music switched to " + instance.Path : "sound " + instance.Path + " pitch " + instance.Pitch.ToString("0.00"));
            }
            int cleared = RuntimeData.sessionSaveData.clearedLevels.Length;
            // When the cleared count changes, prints the newest cleared level, which is the
            // array's last entry.
            if (cleared != clearedSeen)
            {
                clearedSeen = cleared;
                Say("level cleared: " + RuntimeData.sessionSaveData.clearedLevels.Last());
            }
        }
    }
}
