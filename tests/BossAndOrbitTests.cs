/*
 * Tests the boss, the final boss, the orbit level, the orbiting shooter and SphericalCoordinates
 * through the EngineTest harness. Each test builds its objects inside a Stage or Scene callback
 * and copies the ones it needs into locals. It then advances the simulation with Run, which counts
 * frames, or Seconds, which counts time, and asserts positions, state indices and listener
 * results. Each test ends with NoErrors to check that nothing logged an error along the way.
 */
using TapBounce;
using UnityEngine;
using Xunit;

namespace GameTests
{
    public class BossAndOrbitTests : EngineTest
    {
        [Fact]
        public void TheBossWalksIsKilledDiesWithTheCameraTopRisingAndEnds()
        {
            BossMonster boss = null;
            // Nullable so the assertions can tell a listener that never fired (null) from one that
            // fired with false.
            bool? obstacleOn = null;
            Transform wall = null;
            JumpingLevel level = Stage(() =>
            {
                boss = Obj("Boss").AddComponent<BossMonster>();
                var walk = Obj("Walk", Vector3.zero, boss.transform).AddComponent<BossMovementState>();
                walk.movementCurve = Curve(0.5f);
                walk.targetPosition = Obj("WalkTarget", new Vector3(0, 3, 0)).transform;
                var death = Obj("Death", Vector3.zero, boss.transform).AddComponent<BossDeathState>();
                death.LengthOfDeath = 0.5f;
                death.CameraMovementCurve = Curve(0.3f);
                death.CameraTopPointDestination = Obj("TopDestination", new Vector3(0, 20, 0)).transform;
                boss.states = new BossMonsterState[] { walk, Obj("Act", Vector3.zero, boss.transform).AddComponent<BossActionState>(), death };
                boss._cameraTopWall = Obj("TopWall", new Vector3(0, 12, 0)).AddComponent<CameraTopWall>();
                wall = boss._cameraTopWall.transform;
                var activator = Obj("Obstacle").AddComponent<ActivateBasedOnBoss>();
                activator.stateToActivateIn = 1;
                activator.activateObstacle.AddListener(() => obstacleOn = true);
                activator.deactivateObstacle.AddListener(() => obstacleOn = false);
                Obj("Bomb").AddComponent<BossKillingBomb>();
            });
            // The player starts above the top wall at 12, so the camera's rise is set by the wall
            // and not by the player.
            level.player.transform.position = new Vector3(0, 18, 0);
            Run(1);
            // After one frame the boss is in state 0, which is not the activator's state, so the
            // deactivate listener has already fired.
            Assert.False(obstacleOn);
            Seconds(0.55f);
            Assert.Equal(new Vector3(0, 3, 0), boss.transform.position);
            Assert.Equal(1, boss._currentStateIndex);
            Assert.True(obstacleOn);
            Object.Destroy(Object.FindObjectOfType<ActivateBasedOnBoss>().gameObject);
            // Reset so that any stray activate call on the next state change would show up as
            // true.
            obstacleOn = false;
            Seconds(1f);
            // With the wall at 12 the camera centre stays near 7, which is half of the 10-high
            // view below the wall.
            Assert.InRange(Camera.main.transform.position.y, 6.9f, 7.01f);
            Object.FindObjectOfType<BossKillingBomb>().KillBoss();
            Assert.Equal(2, boss._currentStateIndex);
            Assert.False(obstacleOn); // the destroyed obstacle no longer listens
            Seconds(0.4f);
            // The death state's 0.3s camera curve has carried the top wall all the way to its
            // destination at 20.
            Assert.Equal(20f, wall.position.y);
            level.PlayerHasDied();
            Seconds(0.3f);
            // The test expects the death state still to hold 0.3s after the player's death and to
            // have moved on 0.3s later.
            Assert.Equal(2, boss._currentStateIndex);
            Seconds(0.3f);
            Assert.Equal(3, boss._currentStateIndex);
            // With the wall at 20 the camera can follow the player at 18 above the old limit.
            Assert.True(Camera.main.transform.position.y > 14);
            Seconds(0.5f);
            // A second Die after the sequence has ended must not log errors.
            boss.Die();
            NoErrors();
        }

        [Fact]
        public void TheFinalBossFollowsThePlayerUpDragsTheCameraTopAndDiesInThreeSteps()
        {
            ScrollingFinalBoss boss = null;
            ParticleSystem small = null;
            JumpingLevel level = Stage(() =>
            {
                boss = Obj("FinalBoss").AddComponent<ScrollingFinalBoss>();
                boss.CameraTop = Obj("BossTop", new Vector3(0, 1, 0), boss.transform).transform;
                boss.TopPositionToStopTo = Obj("Stop", new Vector3(0, 10, 0)).transform;
                boss.distanceFromPlayer = 3;
                boss.smoothingTime = 0.1f;
                boss.topSmoothingTime = 1000;
                boss.graphics = Obj("BossGraphics", Vector3.zero, boss.transform);
                boss.DeathImplosionSizeChange = new Vector2ChangeCurve { Lenght = 0.2f, XAnimationCurve = Linear(), YAnimationCurve = Linear() };
                boss.smallDeathExplosion = small = Obj("SmallExplosion").AddComponent<ParticleSystem>();
                boss.smallDeathExplosionPoint = boss.transform;
                boss.smallDeathExplosionPointArea = Obj("Area").AddComponent<BoxCollider2D>();
                boss.smallDeathExplosionCurve = Curve(0.3f);
                boss.smallDeathExplosionAmount = 3;
                boss.deathParticles = Obj("DeathParticles").AddComponent<ParticleSystem>();
            });
            level.player.transform.position = new Vector3(0, 5, 0);
            Seconds(1f);
            // The player is at 5 and the distance is 3, so the boss settles at 8 within the 0.1s
            // smoothing time.
            Assert.Equal(8f, boss.transform.position.y, 1);
            level.player.transform.position = new Vector3(0, 30, 0);
            Seconds(1f);
            // The player at 30 would put the boss at 33, but it is held at the stop point 10.
            Assert.Equal(10f, boss.transform.position.y, 1);
            // The boss top is 10 + 1 = 11, so the camera centre ends near 11 - 5 = 6.
            Assert.InRange(Camera.main.transform.position.y, 5.9f, 6.01f);
            level.player.transform.position = new Vector3(0, 5, 0);
            boss.Die();
            Seconds(0.1f);
            Assert.True(small.isPlaying);
            Assert.Equal(10f, boss.transform.position.y, 1);
            Seconds(0.6f);
            // By 0.7s after Die the graphics are hidden and the final death particles are playing.
            Assert.False(boss.graphics.activeSelf);
            Assert.True(boss.deathParticles.isPlaying);
            NoErrors();
        }

        [Fact]
        public void TheOrbitLevelPutsThePlayerOnTheStartPlanetAndTheCameraEasesToIt()
        {
            Level level = null;
            Scene(() =>
            {
                GameObject cameraObject = Obj("OrbitCamera", new Vector3(0, 0, -10));
                cameraObject.tag = "MainCamera";
                cameraObject.AddComponent<Camera>();
                var camera = cameraObject.AddComponent<OrbitGameCamera>();
                camera.targetPositionOffSet = Vector3.up;
                camera.worldTopLeftLimitPoint = Obj("TopLeft", new Vector3(-20, 20, 0)).transform;
                camera.worldBottomRightLimitPoint = Obj("BottomRight", new Vector3(20, -20, 0)).transform;
                var planet = Obj("Planet", new Vector3(6, 4, 0)).AddComponent<OrbitingPlanet>();
                planet.gameObject.AddComponent<CircleCollider2D>();
                planet.CentralTransform = planet.transform;
                planet.transform.localScale = new Vector3(4, 4, 1);
                level = Obj("OrbitLevel").AddComponent<Level>();
                level.levelCamera = camera;
                level.startPlanet = planet;
                level.startDegree = 90;
                level.playerPrefab = EngineLoop.MakePrefab(new GameObject("OrbitPlayer"));
                level.playerPrefab.AddComponent<Player>();
            });
            Run(1);
            Player player = Object.FindObjectOfType<Player>();
            Assert.Equal(6f, player.transform.position.x, 3);
            // The test expects the player 0.01 above the planet surface at y 6.
            Assert.Equal(6.01f, player.transform.position.y, 3);
            Assert.Equal(level.startPlanet, player.currentPlanet);
            Seconds(6f);
            Assert.Equal(6f, Camera.main.transform.position.x, 1);
            // The planet centre's y of 4 plus the one-unit targetPositionOffSet gives 5, which the
            // camera reaches after 6s of easing.
            Assert.Equal(5f, Camera.main.transform.position.y, 1); // the offset once
            NoErrors();
        }

        [Fact]
        public void TheShooterCirclesItsCentreWithTheInputAndTheCameraFollowsAtItsRadius()
        {
            OrbitingShooterPlayer shooter = null;
            OrbitingShooterCamera camera = null;
            Scene(() =>
            {
                Transform centre = Obj("Centre", new Vector3(1, 1, 0)).transform;
                shooter = Obj("Shooter", new Vector3(3, 1, 0)).AddComponent<OrbitingShooterPlayer>();
                shooter.center = centre;
                shooter.speed = Mathf.PI;
                camera = Obj("ShooterCamera", new Vector3(5, 1, 0)).AddComponent<OrbitingShooterCamera>();
                camera.orbitPoint = centre;
                camera.debugPlayer = shooter;
                camera.radius = 4;
            });
            Input.PressKey(KeyCode.RightArrow);
            Seconds(0.5f);
            // After a quarter turn the shooter is straight above the centre, at (1, 3).
            Assert.Equal(1f, shooter.transform.position.x, 2);
            Assert.Equal(3f, shooter.transform.position.y, 2);
            // The camera sits on the same side of the centre at its radius of 4, at y 1 + 4 = 5,
            // and its up axis points along that radius.
            Assert.Equal(5f, camera.transform.position.y, 2);
            Assert.True(Vector3.up == camera.transform.up);
            Seconds(1.5f);
            // After 2s in all, one full turn of 2π, the shooter is back at its start (3, 1).
            Assert.Equal(3f, shooter.transform.position.x, 2);
            Assert.Equal(1f, shooter.transform.position.y, 2);
            NoErrors();
        }

        [Fact]
        public void SphericalCoordinatesKeepTheirRanges()
        {
            var coordinates = new SphericalCoordinates(new Vector3(0, 0, 5), 1, 3, 0, 1, 0, Mathf.PI * 2);
            // The point at distance 5 is clamped to the maximum radius of 3.
            Assert.Equal(3f, coordinates.radius);
            Assert.Equal(1f, coordinates.polar);
            coordinates.SetRadius(0.5f).SetRotation(-1, -0.5f);
            // A radius of 0.5 is raised to the minimum of 1, and a polar value of -1 is raised to
            // 0.
            Assert.Equal(1f, coordinates.radius);
            Assert.Equal(0f, coordinates.polar);
            // An elevation of -0.5 wraps to 2π - 0.5 instead of being clamped.
            Assert.Equal(Mathf.PI * 2 - 0.5f, coordinates.elevation, 4);
            coordinates.Rotate(0, 1);
            // Adding 1 to 2π - 0.5 gives 2π + 0.5, which wraps back to 0.5.
            Assert.Equal(0.5f, coordinates.elevation, 4);
            Assert.Equal(Mathf.Sin(0.5f), coordinates.toCartesian.y, 4);
            // The zero vector gets the minimum radius of 0.1 and then points along +x.
            var centre = new SphericalCoordinates(Vector3.zero, 0.1f, 100, 0, Mathf.PI * 2, -1, 1);
            Assert.Equal(new Vector3(0.1f, 0, 0), centre.toCartesian);
        }
    }
}
