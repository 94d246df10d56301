/*
 * Drives the player through built levels to check spawning, launching, tap input, wind, the
 * gameplay time scale, mirror wrapping, wall bounces, deaths and touch-triggered objects. Most
 * tests call PlayLevel with a setup callback that adds the objects under test. They then place the
 * player by setting its position and velocity directly and advance frames. The asserts read
 * counters fed by static or component events, player state, and the sound records kept by
 * RuntimeManager.
 */
using System.Linq;
using Example;
using FMODUnity;
using TapBounce;
using UnityEngine;
using Xunit;

namespace GameTests
{
    public class PlayerTests : EngineTest
    {
        /// <summary>
        /// Left taps land at x 100 and right taps at x 1000, both at y 960; the tap test shows a
        /// left tap gives negative horizontal velocity and a right tap positive.
        /// </summary>
        static void Tap(bool left) { Input.Tap(new Vector2(left ? 100 : 1000, 960)); }

        /// <summary>
        /// Level 1 runs for 21 frames with the player not yet launched and the pad collider off.
        /// The launch comes within the next 9 frames, with the spawn particles playing, and 8
        /// frames after that the pad collider is back on.
        /// </summary>
        [Fact]
        public void TheSpawnerPansLaunchesAfterItsDelayAndFreesItsPadAfterwards()
        {
            Boot();
            int launches = 0;
            Scene(() => GameScenes.BuildLevel(WorldColorSchemes.World1), GameScenes.FirstLevel);
            PlayerSpawner spawner = JumpingLevel._currentLevel.playerSpawner;
            Run(21);
            // PlayerLaunchedEvent is static, so subscribing only after the first 21 frames makes
            // launches count just the launch that follows.
            PlayerSpawner.PlayerLaunchedEvent += () => launches++;
            Assert.False(spawner.spawningCollider.enabled);
            Assert.False(JumpingLevel._currentLevel.player.isLaunched);
            Run(9);
            Assert.Equal(1, launches);
            Assert.True(JumpingLevel._currentLevel.player.isLaunched);
            Assert.True(spawner.spawnParticles.isPlaying);
            Run(8);
            Assert.True(spawner.spawningCollider.enabled);
        }

        /// <summary>
        /// The timings are a 0.2 s explosion, a 0.3 s goal flight to (0, 8), a 0.3 s camera pan and
        /// a 0.2 s eye curve. The goal is at its target by 0.6 s, after 0.2 + 0.3 = 0.5. The pan is
        /// done and the player launched by 1.1 s. The lid, which starts at y scale 0, is at 1 by
        /// 1.4 s.
        /// </summary>
        [Fact]
        public void TheFirstLevelSpawnerExplodesFliesTheGoalInPansAndOpensTheEyeBeforeLaunching()
        {
            Transform goal = null, goalTarget = null, lid = null;
            bool panDone = false;
            PlayLevel(level =>
            {
                var spawner = Obj("FirstSpawner").AddComponent<FirstLevelSpawner>();
                level.playerSpawner = spawner;
                spawner.spawningCollider = GameScenes.Box("Pad", new Vector3(0, -0.5f, 0), Vector2.one);
                spawner.StartExplosionLenght = 0.2f;
                goal = UnityEngine.Object.FindObjectOfType<Goal>().transform;
                spawner.Goal = goal;
                spawner.goalPosition = goalTarget = Obj("GoalTarget", new Vector3(0, 8, 0)).transform;
                spawner.movementCurve = Curve(0.3f);
                spawner.StartExplosionParticle = spawner.gameObject.AddComponent<ParticleSystem>();
                spawner.FollowUpCameraPan = Curve(0.3f);
                spawner.CameraStartPosition = goalTarget;
                spawner.CameraTarget = spawner.transform;
                spawner.playerEyeOpeningCurve = Curve(0.2f);
                spawner.CameraPanDoneEvent.AddListener(() => panDone = true);
                // The eye is placed under the player prefab so the spawned player carries it, and
                // the test then finds it with GetComponentInChildren.
                GameObject eye = Obj("Eye", Vector3.zero, level.playerPrefab.transform);
                var interactiveEye = eye.AddComponent<InteractiveEye>();
                interactiveEye.pupilTransform = Obj("Pupil", Vector3.zero, eye.transform).transform;
                lid = Obj("Lid", Vector3.zero, eye.transform).transform;
                interactiveEye.blinkingInformation = new InteractiveEye.BlinkingInformation { lidTransform = lid, blinkBaseLenght = 0.1f, coolDownBaseLenght = 5, blinkCurve = Linear() };
            });
            JumpingPlayer player = JumpingLevel._currentLevel.player;
            Transform playerLid = player.GetComponentInChildren<InteractiveEye>().blinkingInformation.lidTransform;
            Assert.Equal(0f, playerLid.localScale.y);
            Assert.False(player.isLaunched);
            Seconds(0.6f);
            Assert.Equal(goalTarget.position, goal.position);
            Seconds(0.5f);
            Assert.True(panDone);
            Assert.True(player.isLaunched);
            Seconds(0.3f);
            Assert.Equal(1f, playerLid.localScale.y);
            NoErrors();
        }

        /// <summary>
        /// After setup the player has launched once and the curtain is at zero scale. With the
        /// camera forced up to 7, the player is put at (1.8, 2.5), the spot where the death test
        /// also counts a death, and this starts the reset. Over 40 frames the curtain grows to its
        /// full 10 and the reset fires once with the camera back near y 3. The curtain then
        /// collapses to zero and the player launches a second time.
        /// </summary>
        [Fact]
        public void TheScrollingSpawnerGrowsItsCurtainResetsObjectsAndRelaunchesAfterADeath()
        {
            int resets = 0, launches = 0;
            ScrollingLevelPlayerSpawner spawner = null;
            JumpingLevel level = PlayLevel(l =>
            {
                spawner = Obj("ScrollingSpawner").AddComponent<ScrollingLevelPlayerSpawner>();
                l.playerSpawner = spawner;
                spawner.spawnParticles = spawner.gameObject.AddComponent<ParticleSystem>();
                spawner.spawningCollider = GameScenes.Box("Pad", new Vector3(0, -0.5f, 0), Vector2.one);
                spawner.launchVelocity = new Vector2(0, 5);
                spawner.resetCurtainTransform = Obj("Curtain").AddComponent<SpriteRenderer>().transform;
                spawner.resetCurtainTransform.localScale = new Vector3(10, 10, 1);
                spawner.resetCurtainChangeCurve = Curve(0.2f);
                spawner.resetCurtainFallingCurve = Curve(0.2f);
                spawner.resetGameEvent.AddListener(() => resets++);
                spawner.launchEvent.AddListener(() => launches++);
            });
            Assert.Equal(Vector3.zero, spawner.resetCurtainTransform.localScale);
            Assert.Equal(1, launches);
            level._camera.ForceMove(7);
            level.player.transform.position = new Vector3(1.8f, 2.5f, 0);
            float largest = 0, cameraAtReset = 0;
            for (int i = 0; i < 40; i++)
            {
                Run(1);
                largest = Mathf.Max(largest, spawner.resetCurtainTransform.localScale.x);
                // Records the camera height in the first frame where the reset count is 1; a
                // camera exactly at y 0 would be taken as not yet recorded.
                if (resets == 1 && cameraAtReset == 0) cameraAtReset = Camera.main.transform.position.y;
            }
            Assert.Equal(10f, largest);
            Assert.Equal(3f, cameraAtReset, 1);
            Assert.Equal(1, resets);
            Assert.Equal(Vector3.zero, spawner.resetCurtainTransform.localScale);
            Assert.Equal(2, launches);
            Assert.True(level.player.isLaunched);
            NoErrors();
        }

        /// <summary>
        /// A left tap sets horizontal velocity to −jumpVelocity.x and a right tap to
        /// +jumpVelocity.x, and five frames of gravity carry the player left and lower its upward
        /// speed. After AddInputBlockTime(0.5f, 0) a left tap changes nothing. With −1 as the
        /// second argument a left tap still goes through. Once the 0.6 s wait outlasts the 0.5 s
        /// block, a right tap works again.
        /// </summary>
        [Fact]
        public void TapsJumpTowardTheirSideUnderGravityUnlessInputIsBlocked()
        {
            JumpingLevel level = PlayLevel();
            JumpingPlayer player = level.player;
            Tap(true);
            Run(1);
            Assert.Equal(-player.jumpVelocity.x, player.velocity.x);
            float rising = player.velocity.y;
            Run(5);
            Assert.True(player.transform.position.x < 0);
            Assert.True(player.velocity.y < rising);
            Tap(false);
            Run(1);
            Assert.Equal(player.jumpVelocity.x, player.velocity.x);
            JumpingPlayer.AddInputBlockTime(0.5f, 0);
            Tap(true);
            Run(1);
            Assert.True(player.velocity.x > 0);
            JumpingPlayer.AddInputBlockTime(0.5f, -1);
            Tap(true);
            Run(1);
            Assert.True(player.velocity.x < 0);
            Seconds(0.6f);
            Tap(false);
            Run(1);
            Assert.True(player.velocity.x > 0);
            Assert.Contains(RuntimeManager.Instances, i => i.Path == GameScenes.JumpSFX);
        }

        /// <summary>
        /// The wind box spans y −2 to 4, so the player at y 1 is inside and pushed upward from
        /// rest, while at y 8 it is outside.
        /// </summary>
        [Fact]
        public void WindPushesAndTheGameplayClockScalesTheMotion()
        {
            WindEffect wind = null;
            JumpingLevel level = PlayLevel(l =>
            {
                wind = GameScenes.Box("Wind", new Vector3(0, 1, 0), new Vector2(4, 6), true).gameObject.AddComponent<WindEffect>();
                wind.effectCollider = wind.GetComponent<Collider2D>();
                wind.WindAmount = 60;
            });
            JumpingPlayer player = level.player;
            player.transform.position = new Vector3(0, 1, 0);
            player.velocity = Vector2.zero;
            Run(2);
            NoErrors();
            Assert.True(player.playerWind.isTakingEffect);
            Assert.True(player.velocity.y > 0);
            player.transform.position = new Vector3(0, 8, 0);
            Run(2);
            Assert.False(player.playerWind.isTakingEffect);
            player.velocity = Vector2.zero;
            // With dilation 0.5, one frame from rest adds gravity times half the frame time to
            // vertical velocity, and GamePlayDeltaTime reads half of Time.deltaTime. The static
            // dilation is set back to 1 before the asserts, so a failing assert cannot leave it
            // halved.
            JumpingPlayer.GamePlayTimeDilation = 0.5f;
            Run(1);
            JumpingPlayer.GamePlayTimeDilation = 1f;
            Assert.Equal(Time.deltaTime * 0.5f, JumpingLevel.GamePlayDeltaTime);
            Assert.Equal(player.gravity * Time.deltaTime * 0.5f, player.velocity.y, 3);
        }

        [Fact]
        public void MirrorsWrapThePlayerAcrossTheScreen()
        {
            TeleportingMirror left = null;
            JumpingLevel level = PlayLevel(l =>
            {
                left = Obj("LeftMirror", new Vector3(-5, 0, 0)).AddComponent<TeleportingMirror>();
                left.isLeftMirror = true;
                left.pair = Obj("RightMirror", new Vector3(5, 0, 0)).AddComponent<TeleportingMirror>();
            });
            // After setup the left mirror sits at x −5.25, a quarter unit outward from where it
            // was placed.
            Assert.Equal(-5.25f, left.transform.position.x);
            // With isLaunched off, the next frame shows the wrap: from x −5.45, just past the left
            // mirror, the player reappears at x 4.95 on the right.
            level.player.isLaunched = false;
            level.player.transform.position = new Vector3(-5.45f, 3, 0);
            Run(1);
            Assert.Equal(4.95f, level.player.transform.position.x, 3);
        }

        /// <summary>
        /// Moving left at 6 from (−1.5, 1), the player's horizontal velocity reverses within 10
        /// frames and the wall bounce sound plays as a one-shot. Below the event wall at y 4 and
        /// moving up at 8, the player bounces off it, firing BounceEvent exactly once and turning
        /// its vertical velocity downward.
        /// </summary>
        [Fact]
        public void TheWallGivesTheBounceVelocityWithItsSoundAndEvent()
        {
            int bounces = 0;
            JumpingLevel level = PlayLevel(l =>
            {
                var wall = GameScenes.Box("EventWall", new Vector3(0, 4, 0), new Vector2(1, 0.5f)).gameObject.AddComponent<BouncableWallWithEvent>();
                wall.BounceEvent.AddListener(() => bounces++);
            });
            JumpingPlayer player = level.player;
            player.transform.position = new Vector3(-1.5f, 1, 0);
            player.velocity = new Vector2(-6, 0);
            Run(10);
            Assert.True(player.velocity.x > 0);
            Assert.Contains(GameScenes.WallBounceSFX, RuntimeManager.OneShots);
            player.transform.position = new Vector3(0, 3.2f, 0);
            player.velocity = new Vector2(0, 8);
            Run(5);
            Assert.Equal(1, bounces);
            Assert.True(player.velocity.y < 0);
        }

        /// <summary>
        /// Velocity moving away from the wall, x 0.05 against a right-facing normal, comes back
        /// unchanged. Velocity into the wall is reflected and pushed off by 300 on x or 100 on y:
        /// (−2, 1) on a right-facing wall gives 2 + 300 = 302, and (1, −6) on an up-facing wall
        /// gives 6 + 100 = 106. After a frame, a floor hit also takes 300 × Time.deltaTime off the
        /// horizontal 10. None of these calls marks the player hurt.
        /// </summary>
        [Fact]
        public void TheBounceRulesOfABouncableWall()
        {
            Stage(() => Obj("Wall").AddComponent<BouncableWall>());
            BouncableWall wall = UnityEngine.Object.FindObjectOfType<BouncableWall>();
            var info = new Controller2D.CollisionInfo();
            var bounds = new Bounds(Vector3.zero, Vector3.one);
            Assert.Equal(new Vector2(0, 5), wall.GetBounceVelocity(new Vector2(0.05f, 5), Vector2.right, Vector2.zero, bounds, ref info));
            Assert.Equal(new Vector2(302, 1), wall.GetBounceVelocity(new Vector2(-2, 1), Vector2.right, Vector2.zero, bounds, ref info));
            Assert.Equal(new Vector2(1, 106), wall.GetBounceVelocity(new Vector2(1, -6), Vector2.up, Vector2.zero, bounds, ref info));
            Run(1);
            Assert.Equal(new Vector2(10 - 300 * Time.deltaTime, 100), wall.GetBounceVelocity(new Vector2(10, 0), Vector2.up, Vector2.zero, bounds, ref info));
            Assert.False(info.gotHurtDuringFrame);
        }

        /// <summary>
        /// Touching the key activates it once and stops its polar particle movement. A hit on the
        /// killing wall from below kills the player once, re-enables that movement and leaves the
        /// player unlaunched at the origin until a relaunch within 0.8 s. After the key is
        /// destroyed, a second death at (1.8, 2.5) must still be counted, with no errors logged.
        /// </summary>
        [Fact]
        public void DeathOnAKillingWallOrASpikeResetsListenersPansBackAndRelaunches()
        {
            Key key = null;
            JumpingLevel level = PlayLevel(l =>
            {
                GameScenes.Box("KillingWall", new Vector3(0, 4, 0), new Vector2(1, 0.5f)).gameObject.AddComponent<KillingBouncaleWall>();
                key = GameScenes.Box("Key", new Vector3(-1.5f, 2, 0), Vector2.one, true).gameObject.AddComponent<Key>();
                key.attachedParticleSystem = key.gameObject.AddComponent<ParticleSystem>();
                var polar = key.gameObject.AddComponent<PolarParticleMovement>();
                polar.amountOfDirections = 4;
                polar.MovementOnRadius = polar.RotationChangeCurve = Curve(1);
                key.gameObject.AddComponent<ExplodeParticleSystem>();
                key.StartEmitAmount = 5;
            });
            // PlayerDeath is static, so subscribing here counts only deaths from this point on.
            int deaths = 0, keys = 0;
            JumpingLevel.PlayerDeath += () => deaths++;
            key.keyActivatedEvent.AddListener(() => keys++);
            JumpingPlayer player = level.player;
            player.transform.position = new Vector3(-1.5f, 2, 0);
            Run(2);
            Assert.Equal(1, keys);
            Assert.False(key.GetComponent<PolarParticleMovement>().enabled);
            player.transform.position = new Vector3(0, 3.2f, 0);
            player.velocity = new Vector2(0, 8);
            Run(5);
            Assert.Equal(1, deaths);
            Assert.True(key.GetComponent<PolarParticleMovement>().enabled);
            Assert.False(player.isLaunched);
            Assert.Equal(Vector3.zero, player.transform.position);
            Seconds(0.8f);
            Assert.True(player.isLaunched);
            Object.Destroy(key.gameObject); Run(1); // a destroyed key no longer listens
            player.transform.position = new Vector3(1.8f, 2.5f, 0);
            Run(2);
            Assert.Equal(2, deaths);
            NoErrors();
        }

        /// <summary>
        /// The bomb sits where the player is put, with effect radius 3 and mask −1, every bit set,
        /// so all layers are searched. The destroyable 2 units away at y 4 has its target
        /// deactivated, the one 7 away at y 9 keeps it, and the bomb object itself is gone. The
        /// boss bomb fires Activate and deactivates. The screen turns its floor on and the goal
        /// collider off, and the player stays launched afterwards.
        /// </summary>
        [Fact]
        public void BombsAndScreensActOnTouchWithoutKilling()
        {
            DestroyableObject near = null, far = null;
            ScrollingBossBomb bossBomb = null;
            JumpingScreen screen = null;
            bool fired = false;
            JumpingLevel level = PlayLevel(l =>
            {
                var bomb = GameScenes.Box("Bomb", new Vector3(-1.5f, 2, 0), Vector2.one, true).gameObject.AddComponent<ObstacleClearingBomb>();
                bomb.effectRadius = 3;
                bomb.mask = -1;
                foreach (float y in new[] { 4f, 9f })
                {
                    var target = GameScenes.Box("Destroyable" + y, new Vector3(-1.5f, y, 0), Vector2.one, true).gameObject.AddComponent<DestroyableObject>();
                    target.explosionParticle = target.gameObject.AddComponent<ParticleSystem>();
                    target.targetGameObject = Obj("Target" + y);
                    if (y < 5) near = target; else far = target;
                }
                bossBomb = GameScenes.Box("BossBomb", new Vector3(1, 6, 0), Vector2.one, true).gameObject.AddComponent<ScrollingBossBomb>();
                bossBomb.Activate.AddListener(() => fired = true);
                screen = GameScenes.Box("Screen", new Vector3(0, 9, 0), Vector2.one, true).gameObject.AddComponent<JumpingScreen>();
                screen.GoalCollider = UnityEngine.Object.FindObjectOfType<Goal>().GetComponent<Collider2D>();
                screen.FloorGameObject = Obj("ScreenFloor");
            });
            JumpingPlayer player = level.player;
            Assert.False(screen.FloorGameObject.activeSelf);
            player.transform.position = new Vector3(-1.5f, 2, 0);
            Run(2);
            Assert.False(near.targetGameObject.activeSelf);
            Assert.True(far.targetGameObject.activeSelf);
            Assert.False(UnityEngine.Object.FindObjectOfType<ObstacleClearingBomb>());
            player.transform.position = new Vector3(1, 6, 0);
            Run(2);
            Assert.True(fired);
            Assert.False(bossBomb.gameObject.activeSelf);
            player.transform.position = new Vector3(0, 9, 0);
            Run(2);
            Assert.True(screen.FloorGameObject.activeSelf);
            Assert.False(screen.GoalCollider.enabled);
            Assert.True(player.isLaunched);
        }
    }
}
