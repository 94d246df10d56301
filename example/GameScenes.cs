// The engine's part of the start: builds the game's scenes in code, setting the fields a scene would set.
using TapBounce;
using TMPro;
using UnityEngine;

namespace Example
{
    /// <summary>
    /// Holds the scene builders together with the sound paths and world colours they share, so the
    /// splash data, the colour schemes and the example driver all read the same values.
    /// </summary>
    public static class GameScenes
    {
        /// <summary>
        /// Build indices for registration; level scenes are named "Level" plus their index, so
        /// FirstLevel becomes Level30.
        /// </summary>
        public const int MainMenu = 49, FirstLevel = 30, SecondLevel = 31;
        /// <summary>
        /// The example driver counts a one-shot as a bounce only when it equals WallBounceSFX, so
        /// this path must match the splash's NormalWallBounce entry.
        /// </summary>
        public const string WallBounceSFX = "event:/SFX/WallBounce", JumpSFX = "event:/SFX/Jump", GoalSFX = "event:/SFX/Goal";
        /// <summary>
        /// Indexed by world; the splash builds one colour data per entry, so this length sets how
        /// many worlds get data.
        /// </summary>
        public static readonly string[] WorldMusic = { "event:/Music/World1", "event:/Music/World2", "event:/Music/World3" };
        public const string MenuMusic = "event:/Music/Menu";
        /// <summary>
        /// Needs at least WorldMusic.Length entries; the splash maps index i to
        /// (WorldColorSchemes)i, and AddColorScheme indexes by the enum's integer value.
        /// </summary>
        public static readonly Color[] WorldBackgrounds = { new Color(0.1f, 0.1f, 0.3f), new Color(0.3f, 0.1f, 0.1f), new Color(0.1f, 0.3f, 0.1f) };

        /// <summary>Registers the splash (0), the main menu and the two example levels.</summary>
        public static void RegisterAll()
        {
            // The splash is index 0, the scene the example driver loads first.
            EngineLoop.RegisterScene(0, "Splash", BuildSplash);
            EngineLoop.RegisterScene(MainMenu, "MainMenu", BuildMainMenu);
            // Each lambda binds its world, so both levels share BuildLevel and differ only in
            // colour scheme.
            EngineLoop.RegisterScene(FirstLevel, "Level" + FirstLevel, () => BuildLevel(WorldColorSchemes.World1));
            EngineLoop.RegisterScene(SecondLevel, "Level" + SecondLevel, () => BuildLevel(WorldColorSchemes.World2));
        }

        /// <summary>
        /// Parents without keeping the world position, then sets the world position, so position is
        /// in world space with or without a parent.
        /// </summary>
        public static GameObject Obj(string name, Vector3 position, Transform parent = null)
        {
            var gameObject = new GameObject(name);
            if (parent != null) gameObject.transform.SetParent(parent, false);
            gameObject.transform.position = position;
            return gameObject;
        }

        /// <summary>
        /// A linear ease from 0 to 1 lasting length seconds, used for every transition curve built
        /// here.
        /// </summary>
        public static ChangeCurve Curve(float length)
        {
            return new ChangeCurve { Lenght = length, AnimationCurve = AnimationCurve.Linear(0, 0, 1, 1) };
        }

        /// <summary>
        /// Turns a new object into a prefab and returns the particle system added to it.
        /// </summary>
        static ParticleSystem ParticlePrefab(string name)
        {
            return EngineLoop.MakePrefab(new GameObject(name)).AddComponent<ParticleSystem>();
        }

        public static void BuildSplash()
        {
            var splash = new GameObject("Splash").AddComponent<SplashScreen>();
            // One pooled system per ParticleSystemID value.
            splash.poolableParticleSystems = new[]
            {
                new PoolableParticleSystemPrefab { particleSystemPrefab = ParticlePrefab("WallImpact"), systemID = ParticleSystemID.WallImpact },
                new PoolableParticleSystemPrefab { particleSystemPrefab = ParticlePrefab("MissileImpact"), systemID = ParticleSystemID.MissileImpact },
            };
            // One colour data per world: world i takes background i and music i, while foreground
            // and danger are the same for every world.
            splash.levelColorDatas = new LevelColorData[WorldMusic.Length];
            for (int i = 0; i < WorldMusic.Length; i++)
            {
                LevelColorData data = ScriptableObject.CreateInstance<LevelColorData>();
                data.world = (WorldColorSchemes)i;
                data.backGround = WorldBackgrounds[i];
                data.foreGround = Color.white;
                data.danger = Color.red;
                data.backgroundMusic = WorldMusic[i];
                splash.levelColorDatas[i] = data;
            }
            // Only the wall bounce gets a referenced sound event here.
            splash.gamesoundEvents = new[] { new ReferencedSFXEvent { SFXFmodEvent = WallBounceSFX, eventReference = SFXreference.NormalWallBounce } };
            // The same values as the class defaults: pitch 1 far from the goal, 2 at it.
            splash.JumpPitchSettings = new JumpDistancePitchSettings { minPitch = 1f, maxPitch = 2f };
        }

        /// <summary>The camera rig: a main camera with the jump camera, limited to the given bottom and top.</summary>
        public static JumpGameCamera BuildCamera(float bottom, float top)
        {
            // The rig sits 5 above the bottom limit, so with orthographic size 5 the view's lower
            // edge lies on bottom; for bottom -2 the rig is at y 3 and shows -2 to 8.
            GameObject rig = Obj("Camera", new Vector3(0, bottom + 5, -10));
            // The MainCamera tag is what Camera.main looks up.
            rig.tag = "MainCamera";
            rig.AddComponent<Camera>().orthographicSize = 5;
            var camera = rig.AddComponent<JumpGameCamera>();
            // The limits span x -3 to 3 and y bottom to top; the level walls at ±2.5 fall inside
            // them.
            camera.worldTopLeftLimitPoint = Obj("TopLeftLimit", new Vector3(-3, top, 0)).transform;
            camera.worldBottomRightLimitPoint = Obj("BottomRightLimit", new Vector3(3, bottom, 0)).transform;
            camera.CameraAreaHeight = 2;
            camera.MainCameraSmoothTime = 0.1f;
            camera.LookAheadSmoothTime = 0.2f;
            camera.LookAheadDistanceX = 1;
            camera.DownLookAheadDistanceX = 1;
            camera.CameraMainSmoothingMaxSpeed = 100;
            camera.CameraOffSet = new Vector3(0, 0, -10);
            return camera;
        }

        /// <summary>The curtain that covers the screen between scenes, with the level digits on it.</summary>
        public static UILevelChangeSystem BuildLevelChangeSystem()
        {
            var system = new GameObject("LevelChangeSystem").AddComponent<UILevelChangeSystem>();
            // Creating the object with a RectTransform makes its transform a RectTransform, so the
            // cast holds.
            system.curtain = (RectTransform)new GameObject("Curtain", typeof(RectTransform)).transform;
            system.curtain.SetParent(system.transform, false);
            // The open position is 2000 units up and the closed position is at the parent's
            // origin.
            system.curtainOpenPosition = new Vector3(0, 2000, 0);
            system.curtainClosedPosition = Vector3.zero;
            system.curtainLeaveCurve = Curve(0.3f);
            system.curtainFallCurve = Curve(0.5f);
            system.goalTransitionCameraScroll = 10;
            // The digits sit on the curtain's own object, so they move with it.
            system.levelDigits = system.curtain.gameObject.AddComponent<TextMeshProUGUI>();
            return system;
        }

        /// <summary>
        /// Looks up the background by the enum's integer, so a world value past the end of
        /// WorldBackgrounds throws.
        /// </summary>
        public static ColorScheme AddColorScheme(GameObject level, WorldColorSchemes world)
        {
            var scheme = level.AddComponent<ColorScheme>();
            scheme.schemeID = world;
            scheme.backGround = WorldBackgrounds[(int)world];
            scheme.foreGround = Color.white;
            scheme.danger = Color.red;
            return scheme;
        }

        public static void BuildMainMenu()
        {
            GameObject menu = Obj("MainMenu", Vector3.zero);
            AddColorScheme(menu, WorldColorSchemes.World1);
            menu.AddComponent<MainMenuLevel>().LevelBackgroundMusic = MenuMusic;
            // Limits of -5 to 5 give exactly one screen: the rig lands at y 0 and the view spans
            // -5 to 5.
            BuildCamera(-5, 5);
            BuildLevelChangeSystem();
            // Builds two backgrounds: i 0 is the normal one and i 1 is the one flagged with
            // enableOnGameHasBeenCompleted.
            for (int i = 0; i < 2; i++)
            {
                var background = Obj(i == 0 ? "Background" : "CompletedGameBackground", Vector3.zero).AddComponent<FlaggedBackgroundEasing>();
                background.enableOnGameHasBeenCompleted = i == 1;
            }
        }

        /// <summary>
        /// Controller2D's rays skip trigger boxes, so isTrigger makes a box a hazard or goal area
        /// rather than a solid.
        /// </summary>
        public static BoxCollider2D Box(string name, Vector3 position, Vector2 size, bool isTrigger = false)
        {
            var box = Obj(name, position).AddComponent<BoxCollider2D>();
            box.size = size;
            box.isTrigger = isTrigger;
            return box;
        }

        /// <summary>The player prefab: a box with the controller, the jumping player and the goal's rotator.</summary>
        public static GameObject BuildPlayerPrefab()
        {
            // Built as a prefab and handed to the level as its playerPrefab.
            GameObject player = EngineLoop.MakePrefab(new GameObject("Player"));
            // A half-unit box; JumpingPlayer's Awake reads its width into PlayerWidth.
            player.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
            player.AddComponent<Controller2D>();
            var jumping = player.AddComponent<JumpingPlayer>();
            jumping.JumpSFX = JumpSFX;
            // After a death the relaunch waits half a second, since Die passes respawnTime to the
            // spawner.
            jumping.playerDeathInfo = new PlayerDeathInfo { respawnTime = 0.5f, deathCameraPanEasing = AnimationCurve.Linear(0, 0, 1, 1), minCameraPanSpeed = 1 };
            player.AddComponent<AcceleratingRotator>();
            player.AddComponent<SpriteRenderer>();
            player.AddComponent<SpriteColorSetter>().color = ColorSchemeEntry.Foreground;
            return player;
        }

        /// <summary>
        /// A short level: a shaft with bouncing walls at x = -2.5 and 2.5 and a floor, the spawner at the
        /// bottom, a spike on the right and the goal up on the left.
        /// </summary>
        public static JumpingLevel BuildLevel(WorldColorSchemes world)
        {
            // Camera limits of -2 to 12 put the rig at y 3, so the first view shows -2 to 8.
            BuildCamera(-2, 12);
            BuildLevelChangeSystem();
            GameObject levelObject = Obj("Level", Vector3.zero);
            AddColorScheme(levelObject, world);
            var level = levelObject.AddComponent<JumpingLevel>();
            level.playerPrefab = BuildPlayerPrefab();
            var spawner = Obj("Spawner", Vector3.zero, levelObject.transform).AddComponent<PlayerSpawner>();
            // The player is launched straight up at 8 units per second.
            spawner.launchVelocity = new Vector2(0, 8);
            spawner.spawnParticles = spawner.gameObject.AddComponent<ParticleSystem>();
            // A thin pad just below the spawner at the origin.
            spawner.spawningCollider = Box("SpawnPad", new Vector3(0, -0.5f, 0), new Vector2(1, 0.2f));
            level.playerSpawner = spawner;
            // Walls 0.5 wide and 16 tall are centred at y 5, so they span y -3 to 13; their inner
            // faces at ±2.25 leave a shaft 4.5 wide.
            foreach (float x in new[] { -2.5f, 2.5f })
            {
                var wall = Box(x < 0 ? "LeftWall" : "RightWall", new Vector3(x, 5, 0), new Vector2(0.5f, 16)).gameObject.AddComponent<BouncableWall>();
                // Walls and floor both bounce with a base strength of (4, 2).
                wall.baseBounceStrength = new Vector2(4, 2);
                wall.gameObject.AddComponent<SpriteRenderer>();
                wall.gameObject.AddComponent<SpriteColorSetter>().color = ColorSchemeEntry.Foreground;
            }
            // The floor spans y -2 to -1 and x -3 to 3, so it reaches under both walls.
            Box("Floor", new Vector3(0, -1.5f, 0), new Vector2(6, 1)).gameObject.AddComponent<BouncableWall>().baseBounceStrength = new Vector2(4, 2);
            // The spike trigger covers x 1.5 to 2.1 and y 2.2 to 2.8, up and to the right of the
            // spawner.
            Box("Spike", new Vector3(1.8f, 2.5f, 0), new Vector2(0.6f, 0.6f), true).gameObject.AddComponent<StaticKillingObstacle>();
            BuildGoal<Goal>(new Vector3(-1.5f, 5.5f, 0));
            // Placed at z 1, behind the gameplay at z 0, and coloured from the scheme's
            // background.
            Obj("Background", new Vector3(0, 5, 1)).AddComponent<SpriteRenderer>().gameObject.AddComponent<SpriteColorSetter>().color = ColorSchemeEntry.Background;
            return level;
        }

        /// <summary>
        /// Generic so a Goal subclass gets the same wiring.
        /// </summary>
        public static T BuildGoal<T>(Vector3 position) where T : Goal
        {
            // A trigger, so Controller2D lets the player pass into the goal rather than stopping
            // it.
            var goal = Box("Goal", position, new Vector2(1, 1), true).gameObject.AddComponent<T>();
            goal.GoalReachedParticles = goal.gameObject.AddComponent<ParticleSystem>();
            // The graphics and the explosion are children placed at the goal's own position.
            goal.graphicsTransform = Obj("GoalGraphics", position, goal.transform).transform;
            goal.playerDisappearCurve = Curve(0.3f);
            goal.playerMoveToCEnterCurve = Curve(0.3f);
            goal.goalChangeSizeCurve = Curve(0.3f);
            goal.playerRotatioAcceleration = Curve(0.3f);
            // Two full turns, 720 degrees, around z.
            goal.playerMaxRotation = new Vector3(0, 0, 720);
            goal.AfterFinalSequenceWait = 0.2f;
            goal.explosion = Obj("Explosion", position, goal.transform).AddComponent<ParticleSystem>().gameObject.AddComponent<ExplodeParticleSystem>();
            goal.GoalHitSFX = GoalSFX;
            return goal;
        }
    }
}
