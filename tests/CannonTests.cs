// Cannons, bombs and the missiles they fire.
using System.Linq;
using Example;
using TapBounce;
using UnityEngine;
using Xunit;

namespace GameTests;

public class CannonTests : EngineTest
{
    /// <summary>
    /// The layer that the walls use, and the only layer in the default missile contact filter.
    /// </summary>
    const int WallLayer = 8;

    /// <summary>
    /// Builds a pooled missile prefab with a 0.2-radius trigger collider, a 5s lifetime and a
    /// contact filter over the given layer mask. If homing is set, it uses the HomingMissile
    /// component.
    /// </summary>
    static Missile MissilePrefab(bool homing = false, int mask = 1 << WallLayer)
    {
        GameObject g = EngineLoop.MakePrefab(new GameObject("Missile"));
        g.layer = 9; // outside its own filter
        var hurt = g.AddComponent<CircleCollider2D>();
        hurt.radius = 0.2f; hurt.isTrigger = true;
        Missile m = homing ? g.AddComponent<HomingMissile>() : g.AddComponent<Missile>();
        m.HurtCollider = hurt; m.maxLifeTime = 5; m.impactParticleID = ParticleSystemID.MissileImpact;
        m.contractFilter = new ContactFilter2D { useLayerMask = true, layerMask = mask };
        return m;
    }

    /// <summary>
    /// Places a cannon whose Animator plays a 0.5s clip that calls evt at 0.25s. The playback speed
    /// is read from the FiringSpeed parameter. The firing point is 0.5 above the cannon, and the
    /// cannon gets a pool of the given size, speed 10 and a firing interval of 1.
    /// </summary>
    static T AddCannon<T>(float x, float y, int missiles, string clip = "CannonLaunch", string evt = "Fire") where T : Cannon
    {
        GameObject g = Obj("Cannon", new Vector3(x, y, 0));
        g.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController(new AnimationClip(clip, 0.5f, new AnimationEvent { time = 0.25f, functionName = evt })) { speedParameter = "FiringSpeed" };
        var c = g.AddComponent<T>();
        c.firingPoint = Obj("FiringPoint", new Vector3(x, y + 0.5f, 0), g.transform).transform;
        c.missilePrefab = MissilePrefab(); c.missileAmount = missiles; c.speed = 10; c.firingInterval = 1;
        return c;
    }

    /// <summary>
    /// Lists only the cannon's pooled missiles that are active at the moment of the call.
    /// </summary>
    static Missile[] Flying(Cannon c) => c.missileObjects.Where(m => m.gameObject.activeSelf).ToArray();
    /// <summary>
    /// Lists the missile impact particle systems that are playing at the moment of the call.
    /// </summary>
    static ParticleSystem[] Impacts() => Object.FindObjectsOfType<ParticleSystem>().Where(p => p.isPlaying && p.name.StartsWith("MissileImpact")).ToArray();
    /// <summary>
    /// Gives the direction of the transform's up axis in degrees, normalized to 0..360.
    /// </summary>
    static float Angle(Transform t) => (Mathf.Atan2(t.up.y, t.up.x) * Mathf.Rad2Deg + 360) % 360;

    /// <summary>
    /// Instantiates a missile at (x, 0) and launches it at once, outside any cannon.
    /// </summary>
    static Missile Launched(Missile prefab, float x, Vector2 velocity)
    {
        Missile m = Object.Instantiate(prefab, new Vector3(x, 0, 0), Quaternion.identity);
        m.Launch(velocity);
        return m;
    }

    [Fact]
    public void CannonFiresOnItsAnimationEventTimedFromTheAnimationsEndAtItsFiringSpeed()
    {
        Cannon cannon = null, fast = null;
        int shots = 0;
        var fastShots = new System.Collections.Generic.List<float>();
        // The second cannon runs its clip at double speed, so its clip lasts 0.25s and its event
        // comes 0.125s in.
        Stage(() => { cannon = AddCannon<Cannon>(3, 0, 2); cannon.startTime = 0.5f; fast = AddCannon<Cannon>(-3, 0, 2); fast.firingSpeed = 2; });
        cannon.launchingEvent.AddListener(() => shots++);
        fast.launchingEvent.AddListener(() => fastShots.Add(Time.time));
        Seconds(1.7f); Assert.Equal(0, shots);
        Seconds(0.2f); Assert.Equal(1, shots);
        // The missile leaves the firing point at y 0.5 at speed 10, so it is above 1 shortly after
        // the shot.
        Assert.True(Flying(cannon).Single().transform.position.y > 1);
        Seconds(1.3f); Assert.Equal(1, shots); // the next shot waits for Idle (2.0) plus firingInterval
        Seconds(0.3f); Assert.Equal(2, shots);
        Assert.InRange(fastShots[1] - fastShots[0], 1.2f, 1.3f); // the half-length clip: interval 1 + 0.25
        NoErrors();
    }

    [Fact]
    public void CannonNotFiringBySelfShootsOnLaunchPoolRunsOut()
    {
        Cannon cannon = null;
        int shots = 0;
        Stage(() => { cannon = AddCannon<Cannon>(3, 0, 2); cannon.FireBySelf = false; });
        cannon.launchingEvent.AddListener(() => shots++);
        Seconds(2); Assert.Equal(0, shots);
        // Launch only starts the clip. The shot comes from the event 0.25s in, which is why 0.4s
        // is waited.
        cannon.Launch();
        Seconds(0.4f); Assert.Equal(1, shots);
        cannon.Fire();
        Run(1);
        cannon.Fire(); // pool empty: the event still fires, no missile in flight is taken back
        Assert.Equal(3, shots);
        Missile[] flying = Flying(cannon);
        // Both missiles are past the firing point at 0.5, so neither has been pulled back to it.
        Assert.All(flying, m => Assert.True(m.transform.position.y > 0.6f));
        flying[0].Die();
        // The missile returned by Die is reused, so two missiles are flying again.
        cannon.Fire();
        Assert.Equal(2, Flying(cannon).Length);
    }

    [Fact]
    public void BombExplodesOnSpaceSpreadingWhatItsPoolHolds()
    {
        Bomb bomb = null;
        Stage(() =>
        {
            bomb = AddCannon<Bomb>(3, 3, 3, "BombExplosion", "Explode");
            // The pool holds only 3 missiles, so just three of the four shots come out, spaced 90°
            // apart.
            bomb.shotAmount = 4; bomb.RotationSpread = 90;
            bomb.graphicsTransform = Obj("Graphics").transform;
            bomb.LaunchParticles = Obj("Launch").AddComponent<ParticleSystem>();
            bomb.AmbientParticles = Obj("Ambient").AddComponent<ParticleSystem>();
        });
        Seconds(2); Assert.True(bomb.graphicsTransform.gameObject.activeSelf);
        Input.PressKey(KeyCode.Space);
        Seconds(0.3f); Assert.False(bomb.graphicsTransform.gameObject.activeSelf);
        Assert.True(bomb.LaunchParticles.isPlaying);
        var directions = Flying(bomb).Select(m => (m.transform.position - bomb.firingPoint.position).normalized)
            .Select(d => (Mathf.RoundToInt(d.x), Mathf.RoundToInt(d.y))).OrderBy(d => d);
        // Ordered pairs for the left, up and right directions, the three spread shots.
        Assert.Equal(new[] { (-1, 0), (0, 1), (1, 0) }, directions);
    }

    [Fact]
    public void LosCannonAimsAndStartsShotsOnlyInLineOfSight()
    {
        LosCannon cannon = null;
        GameObject wall = null;
        int shots = 0;
        Stage(() =>
        {
            cannon = AddCannon<LosCannon>(0, 5, 3);
            cannon.layerMask = 1 << WallLayer;
            var aim = cannon.gameObject.AddComponent<TargetingCannon>();
            // UpdateSelf is off, so the aim only turns when the line of sight allows it. The high
            // turn rate makes each turn happen within a frame.
            aim.UpdateSelf = false; aim.rotationChangeSpeed = 10000; aim.minRotation = 180; aim.maxRotation = 360;
            Obj("Eye", Vector3.zero, cannon.transform).AddComponent<ShakingEye>();
            wall = GameScenes.Box("Wall", new Vector3(0, 2.5f, 0), new Vector2(2, 0.5f)).gameObject;
            wall.layer = WallLayer;
        });
        var eye = cannon.GetComponentInChildren<ShakingEye>();
        cannon.launchingEvent.AddListener(() => shots++);
        Seconds(2); Assert.Equal(0, shots);
        Assert.False(eye.isShaking);
        // While the wall blocks the line of sight, the cannon keeps its starting up direction of
        // 90°.
        Assert.Equal(90, Angle(cannon.transform), 1);
        wall.SetActive(false);
        Run(3); Assert.True(eye.isShaking);
        // With the line of sight clear, the cannon turns to point down at the player, 270°, and
        // the eye shakes.
        Assert.Equal(270, Angle(cannon.transform), 1);
        wall.SetActive(true);
        // The shot started while in sight still fires after the wall returns, and no further shot
        // starts after that.
        Seconds(0.5f); Assert.Equal(1, shots);
        Assert.False(eye.isShaking);
        Seconds(2); Assert.Equal(1, shots);
    }

    [Fact]
    public void TargetingCannonTurnsAtItsRateWithinItsLimits()
    {
        TargetingCannon aim = null;
        Transform player = Stage(() =>
        {
            aim = Obj("Cannon", new Vector3(0, 5, 0)).AddComponent<TargetingCannon>();
            aim.rotationChangeSpeed = 90; aim.minRotation = 200; aim.maxRotation = 250;
        }).player.transform;
        // The cannon turns at 90°/s, so in 1s it moves from 90° to 180°.
        Seconds(1); Assert.Equal(180, Angle(aim.transform), 2); // from 90 toward 250 (the player below reads 270)
        Seconds(1); Assert.Equal(250, Angle(aim.transform), 1);
        player.position = new Vector3(-5, 5, 0); // 180, under the minimum
        // The player to the left reads 180°, which is under the 200° minimum, so the aim stops at
        // 200°.
        Seconds(1); Assert.Equal(200, Angle(aim.transform), 1);
    }

    [Fact]
    public void MissileLinecastCatchesAThinWallSnapsAndImpacts()
    {
        // The wall's underside is at 3.5 - 0.025 = 3.475, and a missile moving 60 units/s covers 1
        // unit per frame.
        Stage(() => GameScenes.Box("ThinWall", new Vector3(3, 3.5f, 0), new Vector2(2, 0.05f)).gameObject.layer = WallLayer);
        Missile m = Launched(MissilePrefab(), 3, new Vector2(0, 60));
        Run(5); Assert.False(m.gameObject.activeSelf);
        // The missile is snapped to the point where its linecast met the wall's underside.
        Assert.Equal(3.475f, m.transform.position.y, 3);
        Assert.Equal(m.transform.position, Impacts().Single().transform.position);
    }

    [Fact]
    public void MissileStartTimeFilteredOverlapLifetimeOwnImpacts()
    {
        Stage(() => GameScenes.Box("Wall", new Vector3(4, 2, 0), new Vector2(1, 4)).gameObject.layer = WallLayer);
        Missile prefab = MissilePrefab();
        Missile ahead = Object.Instantiate(prefab);
        // The start time of 0.1s at speed 10 places the missile 1 unit along its path straight
        // away.
        ahead.Launch(new Vector2(0, 10), 0.1f);
        Assert.Equal(1, ahead.transform.position.y, 3);
        // At x 3.4, the hurt radius of 0.2 reaches x 3.6, inside the wall that spans x 3.5..4.5,
        // so the overlap ends it on its first frame.
        Missile grazing = Launched(prefab, 3.4f, new Vector2(0, 1));
        // Only missiles instantiated after this line get the 0.5s lifetime.
        prefab.maxLifeTime = 0.5f;
        Missile onPlayer = Launched(prefab, 0, new Vector2(0, 0.1f)); // on the player, outside the filter
        Run(1); Assert.False(grazing.gameObject.activeSelf);
        Assert.Equal(1 / 60f, grazing.transform.position.y, 3);
        Assert.True(onPlayer.gameObject.activeSelf);
        Seconds(0.5f); Assert.False(onPlayer.gameObject.activeSelf);
        // The grazing hit and the lifetime expiry each left a playing impact.
        Assert.Equal(2, Impacts().Length);
    }

    static HomingMissile Homing(float turningRate)
    {
        // The mask adds layer 0 to the wall layer, so the missile can hit the player. It is
        // launched from (4, 0), moving up at 5.
        var prefab = (HomingMissile)MissilePrefab(true, 1 | 1 << WallLayer);
        prefab.turningRate = turningRate; prefab.accelerationPerSecond = 2;
        prefab.trailParticlePrefab = EngineLoop.MakePrefab(new GameObject("Trail")).AddComponent<ParticleSystem>();
        // With emission at 0, the trail's isPlaying state can be checked on its own.
        prefab.trailParticlePrefab.emissionRate = 0;
        return (HomingMissile)Launched(prefab, 4, new Vector2(0, 5));
    }

    static bool TrailPlaying() => Object.FindObjectsOfType<ParticleSystem>().Single(p => p.name.StartsWith("Trail")).isPlaying;

    [Fact]
    public void HomingMissileSteersOntoThePlayerTrailStops()
    {
        Stage();
        HomingMissile m = Homing(3);
        Run(1); // its linecast follows its path, not the origin where the player is
        Assert.True(m.gameObject.activeSelf && TrailPlaying());
        Seconds(3); Assert.False(m.gameObject.activeSelf);
        // A turn rate of 3 lets the missile curve back onto the player near the origin within the
        // 3s.
        Assert.True(m.transform.position.magnitude < 1);
        Assert.False(TrailPlaying());
    }

    [Fact]
    public void HomingMissileAcceleratesDiesWithThePlayerIfFlying()
    {
        JumpingLevel level = Stage();
        HomingMissile m = Homing(0);
        // This second missile is inactive, so it must add no impact when the player dies.
        Homing(0).gameObject.SetActive(false);
        Seconds(1); Assert.Equal(6.02f, m.transform.position.y, 0.01f); // 5 + 2t over one second
        level.PlayerHasDied();
        Assert.False(m.gameObject.activeSelf);
        Assert.Single(Impacts());
        m.gameObject.SetActive(true); m.transform.position = new Vector3(4, 0, 0);
        m.Launch(new Vector2(0, 5)); // a pooled relaunch starts again at its launch speed
        Seconds(1); Assert.Equal(6.02f, m.transform.position.y, 0.01f);
        Object.Destroy(m.gameObject);
        Run(1);
        level.PlayerHasDied(); // a destroyed missile no longer listens
    }
}
