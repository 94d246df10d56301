// Obstacles and the things that drive them.
using System.Collections.Generic;
using System.Linq;
using Example;
using FMODUnity;
using TapBounce;
using UnityEngine;
using Xunit;

namespace GameTests;

public class ObstacleTests : EngineTest
{
    /// <summary>
    /// Passes when the length of the difference between the two vectors is under tolerance, and
    /// prints both vectors on failure so a miss shows how far off it was.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) => Assert.True((expected - actual).magnitude < tolerance, expected + " vs " + actual);
    static Vector3 At(float x, float y) => new Vector3(x, y, 0);
    /// <summary>
    /// Big keeps z at 1, so with the minSize of (0.5, 0.5, 1) used below, Big times minSize is
    /// exactly Small, (1, 1, 1).
    /// </summary>
    static readonly Vector3 Big = new Vector3(2, 2, 1), Small = Vector3.one;

    /// <summary>
    /// Builds a flipper with the three phase lengths and makes each of its three events append a
    /// tag to log, so a test can compare the exact order of the phases fired; obstacle may be null
    /// when only the timing is checked.
    /// </summary>
    static FlippingObstacle Flipper(FlippableObstacle obstacle, float cooldown, float warning, float active, List<string> log)
    {
        var flip = Obj("Flipper").AddComponent<FlippingObstacle>();
        flip.CooldownTime = cooldown; flip.WarningTime = warning; flip.ActiveTime = active; flip.obstacle = obstacle;
        flip.WarningEvent.AddListener(() => log.Add("warn"));
        flip.ActivateEvent.AddListener(() => log.Add("activate"));
        flip.StopEvent.AddListener(() => log.Add("stop"));
        return flip;
    }

    /// <summary>
    /// Four segments give five points, one more than segments, so the last point repeats the first
    /// and closes the loop. The points are in local space, which is why the object's (5, 5)
    /// position appears in none of them. The first point lies 20 degrees from the y axis, scaled by
    /// xradius on x and yradius on y: about (0.684, 0.940).
    /// </summary>
    [Fact]
    public void CircleDrawsAClosedEllipseInLocalSpace()
    {
        Circle circle = null;
        Scene(() =>
        {
            circle = Obj("Circle", At(5, 5)).AddComponent<Circle>();
            circle.gameObject.AddComponent<LineRenderer>();
            circle.segments = 4; circle.xradius = 2; circle.yradius = 1;
        });
        Run(1);
        var line = circle.GetComponent<LineRenderer>();
        Assert.False(line.useWorldSpace);
        Assert.Equal(5, line.positionCount);
        Near(At(2 * Mathf.Sin(20 * Mathf.Deg2Rad), Mathf.Cos(20 * Mathf.Deg2Rad)), line.GetPosition(0));
        Near(line.GetPosition(0), line.GetPosition(4));
    }

    /// <summary>
    /// The phases are a 1 s cool-down, a 0.5 s warning and 1 s active, and every curve lasts 0.1 s,
    /// so each move settles long before the next check. Warn fires at 1.0 s and the check at 1.3
    /// sees the warned pose. Activate at 1.5 is checked at 1.8, back at the spike's own position.
    /// Stop at 2.5 is checked at 2.8, retracted. The next warn comes at 3.5, while the activation
    /// due at 4.0 has not happened by 3.8.
    /// </summary>
    [Fact]
    public void FlippingObstacleCyclesOverFramesDrivingJerkingMovement()
    {
        JerkingMovement spike = null;
        var log = new List<string>();
        Stage(() =>
        {
            spike = Obj("Spike", At(0, 3)).AddComponent<JerkingMovement>();
            spike.targetTransform = Obj("Retracted", At(2, 3)).transform;
            spike.warningTransform = Obj("Warned", At(1, 3)).transform;
            spike.SpikeMovementEasing = spike.RetractionEasing = spike.WarningEasing = Curve(0.1f);
            FlippingObstacle flip = Flipper(spike, 1, 0.5f, 1, log);
            flip.WarningEvent.AddListener(spike.Warn);
            flip.ActivateEvent.AddListener(spike.Activate);
            flip.StopEvent.AddListener(spike.Retract);
        });
        Run(1); Near(At(2, 3), spike.transform.position); // Start snaps it into the cool-down pose
        Seconds(1.3f); Near(At(1, 3), spike.transform.position);
        Seconds(0.5f); Near(At(0, 3), spike.transform.position);
        Seconds(1); Near(At(2, 3), spike.transform.position);
        Seconds(1); Assert.Equal(new[] { "warn", "activate", "stop", "warn" }, log);
    }

    /// <summary>
    /// StartTime 1 counts as time already spent in the 3 s cool-down, so the first activation comes
    /// at 2 s, between the checks at 1.9 and 2.1. The zero-length warning fires no warn event at
    /// all, which the final comparison proves because it filters out only stops.
    /// </summary>
    [Fact]
    public void FlippingObstacleZeroWarningSkippedStartTimePhaseNoDrift()
    {
        var log = new List<string>();
        FlippingObstacle flip = null;
        Stage(() => { flip = Flipper(null, 3, 0, 0.21f, log); flip.StartTime = 1; });
        Seconds(1.9f); Assert.Empty(log);
        Seconds(0.2f); Assert.Equal(new[] { "activate" }, log);
        // The shorter cool-down applies from the next cool-down on, giving one activation every
        // 0.21 + 0.21 = 0.42 s counted from 2.0 s. The thirtieth lands at 2.0 + 29 × 0.42 = 14.18
        // s, inside the run that ends near 14.4 s.
        flip.CooldownTime = 0.21f;
        Seconds(12.3f); // 29 more cycles of 0.42 s; restarting each state at zero would lose one
        Assert.Equal(Enumerable.Repeat("activate", 30), log.FindAll(e => e != "stop"));
        NoErrors();
    }

    /// <summary>
    /// Starting the flipper in its warning state makes activation the first event, after the 0.5 s
    /// warning. After the first frame the enemy is at Big times minSize, which is Small. Activation
    /// at 0.5 s grows it back to Big over 0.2 s, done by 0.7 and checked at 0.8. Stop at 1.5
    /// shrinks it again by 1.7, checked at 1.8.
    /// </summary>
    [Fact]
    public void ResizingEnemyStartPoseGrowsAndShrinks()
    {
        ResizingEnemy enemy = null;
        Stage(() =>
        {
            enemy = Obj("Enemy").AddComponent<ResizingEnemy>();
            enemy.transform.localScale = Big; enemy.minSize = new Vector3(0.5f, 0.5f, 1);
            enemy.minimizeCurve = enemy.maximizeCurve = Curve(0.2f);
            FlippingObstacle flip = Flipper(enemy, 1, 0.5f, 1, new());
            flip.currentstate = FlippingObstacleState.WarningTime;
            flip.ActivateEvent.AddListener(enemy.ToMaxSize);
            flip.StopEvent.AddListener(enemy.ToLowSize);
        });
        Run(1); Near(Small, enemy.transform.localScale);
        Seconds(0.8f); Near(Big, enemy.transform.localScale);
        Seconds(1); Near(Small, enemy.transform.localScale);
    }

    /// <summary>
    /// The orbit radius is minRadius times the 4 set on the particle mover, 0.25 × 4 = 1 after the
    /// first frame, and it climbs to 4 as the enemy grows. Activation comes at 0.5 + 0.2 = 0.7 s,
    /// the 0.4 s curve ends at 1.1, and stop follows at 1.7.
    /// </summary>
    [Fact]
    public void ExpandingOrbitingEnemyScalesAndOrbitsResumesWhenInterrupted()
    {
        ExpandingOrbitingEnemy enemy = null;
        Stage(() =>
        {
            enemy = Obj("Enemy").AddComponent<ExpandingOrbitingEnemy>();
            enemy.transform.localScale = Big; enemy.minSize = new Vector3(0.5f, 0.5f, 1); enemy.minRadius = 0.25f;
            enemy.toMaxCurve = enemy.toMinCurve = Curve(0.4f);
            enemy.polarParticles = enemy.gameObject.AddComponent<PolarParticleMovement>();
            enemy.gameObject.AddComponent<ParticleSystem>();
            enemy.polarParticles.Radius = 4;
            FlippingObstacle flip = Flipper(enemy, 0.5f, 0.2f, 1, new());
            flip.ActivateEvent.AddListener(enemy.ToMaxSize);
            flip.StopEvent.AddListener(enemy.ToMinSize);
        });
        // Kept in a local because the enemy rewrites Radius from the 4 set in setup; every radius
        // check below reads this mover.
        PolarParticleMovement orbit = enemy.polarParticles;
        Run(1); Assert.Equal(1, orbit.Radius, 3);
        Near(Small, enemy.transform.localScale);
        Seconds(0.9f); Assert.InRange(orbit.Radius, 2.4f, 3.1f); // activated at 0.7, about halfway
        Seconds(0.3f); Near(Big, enemy.transform.localScale);
        Seconds(0.7f); // stopped at 1.7, shrinking
        float radius = orbit.Radius;
        // Growing again mid-shrink carries on from the current radius. One frame later the radius
        // sits between the recorded value and 0.3 above it, not back at the minimum, and 0.5 s,
        // longer than the 0.4 s curve, reaches the full 4.
        enemy.ToMaxSize();
        Run(1); Assert.InRange(orbit.Radius, radius, radius + 0.3f);
        Seconds(0.5f); Assert.Equal(4, orbit.Radius, 3);
    }

    /// <summary>
    /// A 1-by-2 wall at (x, 5) aimed at a target at (0, 5), with a 0.2 s slam and a 1 s retraction.
    /// Its sparks start half a unit toward the target, and the sound name and pitch are what the
    /// slam test looks for among the recorded instances.
    /// </summary>
    static HuntingWall Hunter(float x)
    {
        var wall = GameScenes.Box("HuntingWall", At(x, 5), new Vector2(1, 2)).gameObject.AddComponent<HuntingWall>();
        wall.TargetPosition = Obj("Target", At(0, 5)).transform;
        wall.slamAnimation = Curve(0.2f); wall.retractionAnimation = Curve(1); wall.AddedActivationRadius = 0.5f;
        wall.impactSoundEffect = "Slam"; wall.impactPitch = 0.8f;
        wall.impactScreenShake = new ScreenShakeInfo { speedEasing = Linear(), intensityEasing = Linear() };
        wall.collisionParticles = Obj("Sparks", At(x - 0.5f, 5), wall.transform).AddComponent<ParticleSystem>();
        return wall;
    }

    [Fact]
    public void HuntingWallSlamsWhenPlayerIsLevelImpactsAndRetracts()
    {
        HuntingWall wall = null;
        Transform player = Stage(() => wall = Hunter(4)).player.transform;
        // Half a second with the player away from the wall's row leaves the wall at its start.
        Seconds(0.5f); Near(At(4, 5), wall.transform.position);
        player.position = At(0, 3.6f); // within 1 + 0.5 of its centre
        // The 0.2 s slam ends at x 0.5, the target's x plus half the wall's width, so the wall's
        // near side meets the target point.
        Seconds(0.25f); Near(At(0.5f, 5), wall.transform.position, 0.1f);
        Assert.True(wall.collisionParticles.isPlaying);
        // On impact the sparks sit at local (0.5, 0) with their up along +x, and exactly one slam
        // sound exists, at the set pitch, started and released.
        Near(At(0.5f, 0), wall.collisionParticles.transform.localPosition);
        Near(At(1, 0), wall.collisionParticles.transform.up);
        InstanceRecord sound = Assert.Single(RuntimeManager.Instances, i => i.Path == "Slam");
        Assert.Equal((0.8f, true, true), (sound.Pitch, sound.Started, sound.Released));
        player.position = Vector3.zero;
        // The 1 s retraction is over by 1.1 s, and the wall stays enabled so it can slam again.
        Seconds(1.1f); Near(At(4, 5), wall.transform.position);
        Assert.True(wall.enabled);
    }

    [Fact]
    public void HuntingWallForcedBackMidSlamIsRearmedWithoutAnImpact()
    {
        HuntingWall wall = null;
        Transform player = Stage(() => wall = Hunter(4)).player.transform;
        // The player is level with the wall's centre, so the slam starts at once; 0.1 s is half
        // the slam, enough to see the wall leave x 4 without reaching the target.
        player.position = At(0, 5);
        Seconds(0.1f); Assert.True(wall.transform.position.x < 4);
        player.position = Vector3.zero;
        wall.ForceBackToPosition();
        Assert.True(wall.enabled);
        Seconds(0.5f); Near(At(4, 5), wall.transform.position);
        // The missing slam sound proves the cut-short slam never counted as an impact.
        Assert.DoesNotContain(RuntimeManager.Instances, i => i.Path == "Slam");
    }

    static Laser Beam()
    {
        // Mask 1 << 8 makes only layer 8 block the beam, which is why Blocker defaults to layer 8.
        var laser = Obj("Laser", At(3, 0)).AddComponent<Laser>();
        laser.LaserMaxLenght = 10; laser.laserWidth = 1; laser.LaserBlockingMask = 1 << 8;
        laser.graphicsTransform = GameScenes.Box("Beam", At(3, 1), new Vector2(0.2f, 2), true).transform;
        laser.impactParticle = Obj("Impact").AddComponent<ParticleSystem>();
        return laser;
    }

    static BoxCollider2D Blocker(float x, float y, float width, int layer = 8)
    {
        BoxCollider2D box = GameScenes.Box("Blocker", At(x, y), new Vector2(width, 1));
        box.gameObject.layer = layer;
        return box;
    }

    /// <summary>
    /// The blocker is centred at (3, 5) and is 1 unit tall, so its lower face is at y 4.5. The hit
    /// length appears in three places: the graphics sit at half of it, their y scale is half of it
    /// with x and z kept at 1, and the impact sits at its full distance facing back down toward the
    /// laser. With the length near 4.61, the graphics centre is near y 2.30.
    /// </summary>
    [Fact]
    public void LaserStretchesToTheBlocker()
    {
        Laser laser = null;
        Stage(() => { laser = Beam(); Blocker(3, 5, 4); });
        Run(1);
        float length = Mathf.Sqrt(1 + 4.5f * 4.5f); // from the centre to the side ray's hit
        Near(At(3, length / 2), laser.graphicsTransform.position);
        Near(new Vector3(1, length / 2, 1), laser.graphicsTransform.localScale);
        Near(At(3, length), laser.impactParticle.transform.position);
        Near(At(0, -1), laser.impactParticle.transform.up);
    }

    [Fact]
    public void LaserNearerSideHitOtherLayersFullLength()
    {
        Laser laser = null;
        BoxCollider2D far = null, nearLeft = null;
        // nearLeft spans x 1.5 to 2.5 with its lower face at y 2, giving a hit at √5 ≈ 2.24. That
        // is shorter than the far blocker's hit, so the nearer one wins. The layer-0 blocker at y
        // 1 lies in the path, yet the mask ignores it.
        Stage(() => { laser = Beam(); far = Blocker(3, 5, 4); nearLeft = Blocker(2, 2.5f, 1); Blocker(3, 1, 4, 0); });
        Run(1); Near(At(3, Mathf.Sqrt(1 + 4)), laser.impactParticle.transform.position);
        far.enabled = nearLeft.enabled = false;
        // With both layer-8 boxes disabled nothing blocks the beam, so it takes its full length of
        // 10 and its y scale is half of that, 5.
        Run(1); Near(At(3, 10), laser.impactParticle.transform.position);
        Near(new Vector3(1, 5, 1), laser.graphicsTransform.localScale);
    }

    static ScrollingWall Riser(out PlayerSpawner spawner)
    {
        // A 6-by-2 wall at y −3 with its camera bound at its top edge, rising toward a point at y
        // 1 over a 2 s curve.
        var wall = GameScenes.Box("Riser", At(0, -3), new Vector2(6, 2)).gameObject.AddComponent<ScrollingWall>();
        wall.cameraBound = Obj("Bound", At(0, -2), wall.transform).transform;
        wall.targetPosition = Obj("Top", At(0, 1)).transform;
        wall.movementCurve = Curve(2); wall.graphicsTransform = Obj("Graphics").transform;
        spawner = Obj("Spawner").AddComponent<PlayerSpawner>();
        spawner.Initialize(); // as the level does, clearing the last scene's listeners
        return wall;
    }

    [Fact]
    public void ScrollingWallRisesOnLaunchLiftingTheCameraFloor()
    {
        ScrollingWall wall = null;
        PlayerSpawner spawner = null;
        Transform camera = Stage(() => wall = Riser(out spawner))._camera.transform;
        // Without a launch the wall stays put and the camera holds at y 3.
        Seconds(1); Near(At(0, -3), wall.transform.position);
        Assert.Equal(3, camera.position.y, 2);
        spawner.ActivateLaunchPlayerEvent();
        // One second in, halfway through the 2 s curve, the wall is part-way up and has already
        // pushed the camera above 3.5.
        Seconds(1); Assert.InRange(wall.transform.position.y, -1.5f, 0);
        Assert.True(camera.position.y > 3.5f);
        // Once the curve ends the wall has risen 3.5, from −3 to 0.5, and the camera has risen by
        // the same 3.5, from 3 to 6.5.
        Seconds(1.5f); Near(At(0, 0.5f), wall.transform.position);
        Assert.Equal(6.5f, camera.position.y, 1);
    }

    [Fact]
    public void ScrollingWallRelaunchRestartsGoalStops()
    {
        ScrollingWall wall = null;
        PlayerSpawner spawner = null;
        Stage(() => wall = Riser(out spawner));
        Run(1); spawner.ActivateLaunchPlayerEvent();
        // The graphics are scaled up mid-rise so the relaunch can be seen to restore them.
        Seconds(1); wall.graphicsTransform.localScale = Big;
        // A second launch resets the wall's position and graphics scale at once; no frame runs
        // between the launch and the checks.
        spawner.ActivateLaunchPlayerEvent();
        Near(At(0, -3), wall.transform.position);
        Near(Small, wall.graphicsTransform.localScale);
        Seconds(0.5f);
        // Reaching the goal freezes the wall wherever it is, so its height a second later is
        // unchanged.
        JumpingLevel.PlayerReachedGoal();
        float y = wall.transform.position.y;
        Seconds(1); Assert.Equal(y, wall.transform.position.y);
        // Object.Destroy takes effect at the end of the frame, so one frame runs before the events
        // are raised again.
        Object.Destroy(wall.gameObject);
        Run(1);
        spawner.ActivateLaunchPlayerEvent(); // a destroyed wall no longer listens
        JumpingLevel.PlayerReachedGoal();
    }

    static void Proximity(float y, int[] counts)
    {
        // Activation range 2 and deactivation range 4 leave a band between them where the state
        // holds; counts[0] counts activations and counts[1] deactivations.
        var proximity = Obj("Proximity", At(0, y)).AddComponent<PlayerProximityEvent>();
        proximity.activationRange = 2; proximity.deactivationRange = 4;
        proximity.activated.AddListener(() => counts[0]++);
        proximity.deactivated.AddListener(() => counts[1]++);
    }

    [Fact]
    public void PlayerProximityEventEntersAndLeavesWithHysteresisStartingInsideIsActive()
    {
        int[] counts = new int[2], early = new int[2];
        Transform player = Stage(() => { Proximity(10, counts); Proximity(1, early); }).player.transform;
        // Trace for the trigger at y 10. At 8.5 the player is 1.5 away, inside 2, so it activates.
        // At 7, 3 away, it stays on. At 5.5, 4.5 away and beyond 4, it turns off. 11.5 turns it on
        // again, 13.5 at 3.5 away holds, and 14.5 at 4.5 away turns it off, for two of each. Each
        // step runs two frames before both counters are compared.
        foreach (var (y, on, off) in new[] { (0f, 0, 0), (8.5f, 1, 0), (7f, 1, 0), (5.5f, 1, 1), (11.5f, 2, 1), (13.5f, 2, 1), (14.5f, 2, 2) })
        {
            player.position = At(0, y);
            Run(2); Assert.Equal(new[] { on, off }, counts);
        }
        Assert.Equal(new[] { 0, 1 }, early); // the player started inside this one: only leaving it counts
    }
}
