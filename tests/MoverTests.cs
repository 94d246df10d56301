// Movers run over frames in a level stage.
using TapBounce;
using UnityEngine;
using Xunit;

namespace GameTests;

/// <summary>
/// Each test builds its movers inside Stage and advances whole frames; the counts assume 60 frames
/// per second (75 frames = 1.25 s), and expected points are traced along the linear curves.
/// </summary>
public class MoverTests : EngineTest
{
    static Vector3 V(float x, float y, float z = 0) { return new Vector3(x, y, z); }
    static Transform P(float x, float y) { return Obj("p", V(x, y)).transform; }
    /// <summary>
    /// Names the object after the component type, e.g. "Patroller".
    /// </summary>
    static T Add<T>(float x = 0, float y = 0) where T : Component { return Obj(typeof(T).Name, V(x, y)).AddComponent<T>(); }
    /// <summary>
    /// Both axes follow the same linear 0 to 1 curve over the given length.
    /// </summary>
    static Vector2ChangeCurve V2(float length) { return new Vector2ChangeCurve { Lenght = length, XAnimationCurve = Linear(), YAnimationCurve = Linear() }; }
    /// <summary>
    /// Compares by distance, so all three axes count; on failure the message shows the actual
    /// vector.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.02f) { Assert.True((expected - actual).magnitude < tolerance, actual.ToString()); }
    static void Near(Vector3 expected, Component at, float tolerance = 0.02f) { Near(expected, at.transform.position, tolerance); }

    [Fact]
    public void PingPongMoversEaseToTheirTargetAndBack()
    {
        BetweenTwoPointLerper lerper = null; LocalBetweenTwoPointMover local = null; CosmeticLerper cosmetic = null;
        SquishingBetweenTwoPointLerper squishing = null; IdleSway sway = null; RotationSlerper slerper = null; SizeSquishingEnemy sizer = null;
        Stage(() =>
        {
            lerper = Add<BetweenTwoPointLerper>(0, 1);
            lerper.targetTransform = P(4, 1); lerper.movementCurve = Linear(); lerper.movementLength = 1;
            Transform parent = P(10, 0);
            local = Obj("Local", V(10, 0), parent).AddComponent<LocalBetweenTwoPointMover>();
            local.targetTransform = P(10, 2); local.movementCurve = Linear(); local.movementLength = 1;
            cosmetic = Add<CosmeticLerper>(0, -1);
            cosmetic.targetTransform = P(2, -1); cosmetic.movementCurve = Linear(); cosmetic.movementLength = 1;
            squishing = Add<SquishingBetweenTwoPointLerper>(0, -3);
            squishing.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
            squishing.targetTransform = P(5, -3); squishing.movementCurve = Linear(); squishing.movementLength = 10; squishing.ExtraDistanceFromPointToStop = 2;
            sway = Add<IdleSway>(0, 5); sway.SwayAmount = V(1, 0, 0); sway.SwayCurve = Curve(1);
            slerper = Add<RotationSlerper>(); slerper.rotationAmount = V(0, 0, 90); slerper.rotationCurve = Curve(1);
            sizer = Add<SizeSquishingEnemy>(); sizer.TargetSizeMultiplier = V(3, 0.5f, 1); sizer.changeCurve = V2(1);
        });
        // The parent moves after the build, and the local mover's rise of 2 is measured from the
        // parent's new place at x = 20.
        local.transform.parent.position = V(20, 0);
        Run(75); // 1.25 s: PingPong gives 0.75, on the way back
        // 0.75 of the way from x = 0 to 4 is 3; the same fraction gives 1.5 for the cosmetic
        // lerper's 0 to 2, 1.5 for the local rise and 67.5° for the slerper's 90°.
        Near(V(3, 1), lerper);
        Near(V(20, 1.5f), local);
        Near(V(1.5f, -1), cosmetic);
        Near(V(-0.5f, 5), sway);
        Assert.Equal(67.5f, slerper.transform.rotation.eulerAngles.z, 1);
        // Each axis goes 0.75 of the way from 1 to the multiplier: x 1 + 0.75 × 2 = 2.5, y 1 −
        // 0.75 × 0.5 = 0.625.
        Near(V(2.5f, 0.625f, 1), sizer.transform.localScale);
        // This one runs over 10 s, so 1.25 s is 0.125 of its 5-unit trip, x = 0.625; its scale
        // keeps x × y = 1.
        Near(V(0.625f, -3), squishing);
        Near(V(0.8125f, 1 / 0.8125f, 1), squishing.transform.localScale);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void PathMoversWalkTheirPointsWrapAndReset()
    {
        Patroller patroller = null; TeleportingMover teleporter = null; PatrollingThing patrolling = null;
        RouteFollowingTeleporter route = null; ResettingTeleportingLerper resetting = null;
        int routeResets = 0, lerperResets = 0;
        Stage(() =>
        {
            var path = Add<PathInWorld>();
            path.transformsToGoTo = new[] { P(0, 0), P(2, 0), P(2, 2) };
            patroller = Add<Patroller>(); patroller.pathToFollow = path; patroller.movementCurve = Curve(1); patroller.direction = -1;
            teleporter = Add<TeleportingMover>(); teleporter.pathToFollow = path; teleporter.movementCurve = Curve(1); teleporter.currentStartPoint = 2;
            patrolling = Add<PatrollingThing>(); patrolling.patrolPoints = new[] { P(0, 0), P(3, 0), P(3, 4) }; patrolling.Speed = 4;
            route = Add<RouteFollowingTeleporter>(); route.patrolPoints = new[] { P(0, 0), P(1, 0), P(1, 1) }; route.Speed = 2;
            route.resetEvent.AddListener(() => routeResets++);
            resetting = Add<ResettingTeleportingLerper>(0, 3);
            resetting.targetTransform = P(2, 3); resetting.speed = 2; resetting.startPointInCurve = 0.5f; resetting.movementCurve = Linear();
            resetting.ResetEvent.AddListener(() => lerperResets++);
        });
        JumpingPlayer.GamePlayTimeDilation = 0.5f; // slows only the gameplay clock
        // try/finally restores the static dilation even if a frame fails; the shared constructor
        // does not reset it, so later tests would run slowed.
        try { Run(75); } finally { JumpingPlayer.GamePlayTimeDilation = 1; }
        // The patroller uses the full 1.25 s: its 1 s curve reaches (2, 2), then 0.25 s heads back
        // toward (2, 0).
        Near(V(2, 1.5f), patroller);    // 0 -> 2 (-1 wraps to the last), then 2 -> 1
        Near(V(0.75f, 0.75f), teleporter); // 0.625 s on 2 -> 0
        // 4 units per second over 74 frames is about 4.93 units: 3 along the first leg, the rest
        // up toward (3, 4), with a looser tolerance.
        Near(V(3, 4 * 74 / 60f - 3), patrolling, 0.05f);
        // At 2 units per second, 1.25 s covers 2.5 units: the whole 2-unit route, then 0.5 more
        // after the jump, hence one reset.
        Near(V(0.5f, 0), route); // the last point jumps to the first
        Assert.Equal(1, routeResets);
        // Half way is x = 1; the dilated 0.625 s at 2 units per second adds 1.25, reaching 2.25,
        // which wraps to 0.25 with one reset.
        Near(V(0.25f, 3), resetting);   // starts half way, wraps once
        Assert.Equal(1, lerperResets);
    }

    [Fact]
    public void OrbitersAndChasersCircleAndFollowThePlayer()
    {
        OrbitMover orbit = null; EllipseMover ellipse = null; ChainedEnemy chained = null; PlayerRailFollower rail = null;
        JumpingLevel level = Stage(() =>
        {
            orbit = Add<OrbitMover>(); orbit.centerPoint = P(1, 1); orbit.XRadius = 2; orbit.RotationLenght = 4;
            ellipse = Add<EllipseMover>(); ellipse.angle = Mathf.PI / 2; ellipse.semiMajorAxe = 2; ellipse.semiMinorAxe = 1;
            chained = Add<ChainedEnemy>(-5, 0); chained.chainPoint = P(-5, 0); chained.radius = 2; chained.speed = 3;
            rail = Add<PlayerRailFollower>(); rail.CenterPoint = P(0, 3); rail.RightMostPoint = P(2, 3);
            rail.acceleration = 20; rail.maxSpeed = 10; rail.NoAccelerationZone = 1;
        });
        level.player.transform.position = V(5, 0);
        // 60 frames, 1 s: a quarter of the 4 s orbit of radius 2 around (1, 1).
        Run(60);
        Near(V(3, 1), orbit); // clockwise from the top
        Near(V(0, 1), ellipse);
        // Drawn toward the player on the right but held 2 from its chain point at (-5, 0).
        Near(V(-3, 0), chained);
        // The rail follower stops at its right-most point although the player is further out at x
        // = 5; with the player far left it ends at (-2, 3), that point mirrored through the
        // centre.
        Near(V(2, 3), rail);   
        level.player.transform.position = V(-5, 0);
        Run(120);
        Near(V(-2, 3), rail);
    }

    [Fact]
    public void TriggeredMoversAndRotatorsRunWhenToldOrPressed()
    {
        MovingToPosition mover = null; RotatingComponent rotator = null; InputBasedMovement input = null;
        AcceleratingRotator accelerating = null; IdleRotation idle = null;
        Stage(() =>
        {
            mover = Add<MovingToPosition>(); mover.targetPosition = P(0, 3); mover.movementCurve = Curve(0.5f);
            rotator = Add<RotatingComponent>(); rotator.RotationAmount = V(0, 0, 90); rotator.rotationChange = Curve(0.25f);
            input = Add<InputBasedMovement>(0, -2); input.TargetPoint = P(4, -2); input.MovementSpeed = 0.5f; input.isInPosition = true;
            accelerating = Add<AcceleratingRotator>();
            idle = Add<IdleRotation>(); idle.RotationVector = V(0, 0, 60);
        });
        Run(1);
        // With isInPosition set and no arrow held, it is at the target after the first frame.
        Near(V(4, -2), input); // not going left: starts at the target
        mover.Move(); rotator.Rotate();
        accelerating.StartRotating(Curve(1), V(0, 0, 90));
        Input.PressKey(KeyCode.LeftArrow);
        // These 59 frames plus the earlier one make 1 s: the 0.5 s move and the 0.25 s turn are
        // done, and the idle rotator has turned 60°.
        Run(59);
        Near(V(0, 3), mover);
        Assert.Equal(90, rotator.transform.eulerAngles.z, 1);
        // Holding left brings it back to where it was created, x = 0.
        Near(V(0, -2), input);
        Assert.Equal(44.25f, accelerating.transform.eulerAngles.z, 0); // ramping: 90 * t degrees per second
        Assert.Equal(60, idle.transform.eulerAngles.z, 1);
        // A second Rotate adds another 90° to where the first ended.
        rotator.Rotate();
        Input.ReleaseKey(KeyCode.LeftArrow); Input.PressKey(KeyCode.RightArrow);
        Run(60);
        Assert.Equal(180, rotator.transform.eulerAngles.z, 1);
        Near(V(4, -2), input);
        // 44.25 + 90: by now the ramp is over, and it turns at the full 90° per second for this
        // whole second.
        Assert.Equal(134.25f, accelerating.transform.eulerAngles.z, 0);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void SquishersKeepTheAreaAndSquashOnLanding()
    {
        SquishableSprite sprite = null; BouncingFauxPlayer faux = null;
        Stage(() =>
        {
            sprite = Add<SquishableSprite>(); sprite.transform.localScale = V(2, 1, 1);
            faux = Add<BouncingFauxPlayer>(); faux.transform.localScale = V(1, 2, 1);
            faux.jumpingPoint = P(0, 2); faux.jumpingCurve = Curve(1); faux.startT = 0.5f;
            faux.impactParticles = Add<ParticleSystem>(); faux.jumpingSquishCurve = V2(0.1f); faux.jumpingSquishSize = V(2, 0.5f, 1);
        });
        Run(15);
        // Height 2 on a 2 × 1 sprite sets the width to 1, keeping the area 2; width 4 then sets
        // the height to 0.5.
        sprite.ChangeHeight(2);
        Assert.Equal(V(1, 2, 1), sprite.transform.localScale);
        sprite.ChangeWidth(4);
        Assert.Equal(V(4, 0.5f, 1), sprite.transform.localScale);
        // A quarter second in, it has not landed yet, so no impact particles play.
        Near(V(0, 1.5f), faux);
        Assert.False(faux.impactParticles.isPlaying);
        Run(30); // lands at 1 s
        Near(V(0, 0.5f), faux);
        Assert.True(faux.impactParticles.isPlaying);
        // The expected scale is the base (1, 2, 1) times the squish size (2, 0.5, 1), axis by
        // axis.
        Near(V(2, 1, 1), faux.transform.localScale);
    }

    [Fact]
    public void BounceOnTapReactsOnlyToTapsOnItsSide()
    {
        BounceOnTap left = null, right = null;
        Stage(() =>
        {
            left = Add<BounceOnTap>(); left.bounceWhenLeft = true;
            right = Add<BounceOnTap>();
            foreach (var b in new[] { left, right }) { b.pulseCurve = V2(0.2f); b.pulseSize = V(2, 0.5f, 1); }
        });
        Run(1);
        // x = 100 lies in the screen's left half, so only the left-flagged bouncer pulses; 20
        // frames outlast its 0.2 s curve, leaving the full pulse size.
        Input.Tap(new Vector2(100, 500));
        Run(20);
        Assert.Equal(V(2, 0.5f, 1), left.transform.localScale);
        Assert.Equal(Vector3.one, right.transform.localScale);
        Input.Tap(new Vector2(Screen.width / 2f, 500)); // the middle is not left
        Run(20);
        Assert.Equal(V(2, 0.5f, 1), right.transform.localScale);
    }

    [Fact]
    public void DisappearingObstacleComesBackWhenThePlayerDies()
    {
        DisappearingObstacle obstacle = null; SpriteRenderer sprite = null; ParticleSystem particles = null;
        JumpingLevel level = Stage(() =>
        {
            obstacle = Add<DisappearingObstacle>(); obstacle.transform.localScale = V(2, 2, 1);
            obstacle.gameObject.AddComponent<BoxCollider2D>();
            sprite = Obj("Sprite", Vector3.zero, obstacle.transform).AddComponent<SpriteRenderer>();
            particles = Add<ParticleSystem>();
            obstacle.systemsToStop = new[] { particles };
            obstacle.sizeChangeCurve = Curve(0.25f); obstacle.appearingCurve = Curve(0.25f);
        });
        // One frame lets Start run before Disappear is called.
        Run(1);
        obstacle.Disappear();
        Assert.False(obstacle.obstacleCollider.enabled); // found in Start, off at once
        // 30 frames, 0.5 s, outlast the 0.25 s shrink: the scale is zero and the child sprite is
        // hidden.
        Run(30);
        Assert.Equal(Vector3.zero, obstacle.transform.localScale);
        Assert.False(sprite.enabled);
        // The death restores collider, sprite and particles at once; the size then grows back over
        // the 0.25 s appearing curve.
        level.PlayerHasDied();
        Assert.True(obstacle.obstacleCollider.enabled && sprite.enabled && particles.isPlaying);
        Run(30);
        Assert.Equal(V(2, 2, 1), obstacle.transform.localScale);
        obstacle.Disappear();
        // Five frames stops part way through the shrink.
        Run(5);
        level.PlayerHasDied(); // cancels the shrink and its hiding
        Run(30);
        Assert.True(sprite.enabled);
        Assert.Equal(V(2, 2, 1), obstacle.transform.localScale);
        Object.Destroy(obstacle.gameObject);
        // Destroy takes effect at the end of the frame, so one frame runs before the death is
        // announced.
        Run(1);
        level.PlayerHasDied(); // a destroyed obstacle no longer listens
    }
}
