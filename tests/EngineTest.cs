// Shared set-up for the tests: a fresh engine stand-in per test, scenes built in code, and a level stage.
using System;
using System.IO;
using Example;
using TapBounce;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GameTests
{
    public abstract class EngineTest : IDisposable
    {
        protected EngineTest()
        {
            EngineLoop.Reset();
            Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
            RuntimeData.sessionSaveData = Saving.LoadData();
            JumpingLevel.playerHasVisitedSplashScreen = false;
            JumpingLevel.startLevel = 0;
            JumpingLevel._currentLevel = null;
            UnityEngine.Random.InitState(1);
            BackGroundMusic.SwitchToMusic("");
            BackGroundMusic.LastBeatT = 0;
        }

        public virtual void Dispose()
        {
            EngineLoop.Reset();
        }

        /// <summary>Builds a scene as the engine loads one: every field set first, then Awake on all.</summary>
        protected static void Scene(Action build, int buildIndex = 1)
        {
            EngineLoop.RegisterScene(buildIndex, "Test" + buildIndex, build);
            EngineLoop.LoadSceneNow(buildIndex);
        }

        /// <summary>Boots the example's splash scene (level list, colours, sounds, particle pool) without leaving it.</summary>
        protected static void Boot()
        {
            GameScenes.RegisterAll();
            EngineLoop.LoadSceneNow(0);
        }

        /// <summary>
        /// A booted level scene without gameplay: the camera rig, a JumpingLevel in world 1 whose player stands
        /// still at the origin (tests move it), and whatever build adds. The camera follows the player.
        /// </summary>
        protected static JumpingLevel Stage(Action build = null)
        {
            Boot();
            JumpingLevel level = null;
            Scene(() =>
            {
                JumpGameCamera camera = GameScenes.BuildCamera(-2, 12);
                GameObject levelObject = GameScenes.Obj("Level", Vector3.zero);
                GameScenes.AddColorScheme(levelObject, WorldColorSchemes.World1);
                level = levelObject.AddComponent<JumpingLevel>();
                level.InitializeGameplay = false;
                GameObject player = GameScenes.Obj("Player", Vector3.zero);
                player.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
                player.AddComponent<Controller2D>();
                level.player = player.AddComponent<JumpingPlayer>();
                level.player.playerDeathInfo = new PlayerDeathInfo { deathCameraPanEasing = AnimationCurve.Linear(0, 0, 1, 1) };
                level._camera = camera;
                build?.Invoke();
            });
            level._camera.Initialize(level.player.transform);
            return level;
        }

        /// <summary>Boots and plays the example level (walls at x = ±2.5, a spike at (1.8, 2.5)) with extras, until the launch.</summary>
        protected static JumpingLevel PlayLevel(Action<JumpingLevel> extra = null)
        {
            Boot();
            JumpingLevel level = null;
            Scene(() =>
            {
                level = GameScenes.BuildLevel(WorldColorSchemes.World1);
                extra?.Invoke(level);
            }, GameScenes.FirstLevel);
            Run(30);
            return level;
        }

        /// <summary>Fails with the scripts' exceptions, if any were thrown during frames.</summary>
        protected static void NoErrors() { Assert.True(EngineLoop.Errors.Count == 0, string.Join("\n", EngineLoop.Errors)); }

        protected static void Run(int frames) { EngineLoop.RunFrames(frames); }
        protected static void Seconds(float seconds) { EngineLoop.RunSeconds(seconds); }
        protected static GameObject Obj(string name, Vector3 position = default, Transform parent = null) { return GameScenes.Obj(name, position, parent); }
        protected static ChangeCurve Curve(float length) { return GameScenes.Curve(length); }
        protected static AnimationCurve Linear() { return AnimationCurve.Linear(0, 0, 1, 1); }
    }
}
