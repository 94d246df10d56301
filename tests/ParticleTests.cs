/*
 * Checks particle helper components by building playing systems, running simulated time and
 * reading every particle back. Positions, velocities, counts and rates are compared against values
 * worked out from the fixed emission rate and lifetime given in the class comment. Each test
 * creates its systems inside Scene or Stage and advances with Run or Seconds.
 */
using TapBounce;
using UnityEngine;
using System.Linq;
using Xunit;
using P = UnityEngine.ParticleSystem.Particle;

namespace GameTests;

// The stand-in's systems emit 10 a second, living 5 s, moving up at 5.
public class ParticleTests : EngineTest
{
    /// <summary>
    /// Playing at once lets particles build up from the first frame, which the counts and ages
    /// below rely on.
    /// </summary>
    static ParticleSystem Sys(string name, Vector3 at = default, Transform parent = null)
    {
        var s = Obj(name, at, parent).AddComponent<ParticleSystem>();
        s.Play();
        return s;
    }

    // Radius 2 scaled by a linear curve over 5 s of life left; four directions, no turning.
    static dynamic Polar<T>(ParticleSystem s) where T : MonoBehaviour
    {
        // dynamic lets one helper set the same five fields on three different component types; a
        // field missing on any of them would fail only at run time.
        dynamic d = s.gameObject.AddComponent<T>();
        (d.Radius, d.amountOfDirections, d.RotationChangeAmount, d.MovementOnRadius, d.RotationChangeCurve) = (2f, 4, 0f, Curve(5), Curve(5));
        return d;
    }

    /// <summary>
    /// The array is sized to the live count at the moment of the call, so it holds exactly the
    /// particles alive then.
    /// </summary>
    static P[] All(ParticleSystem s) { var all = new P[s.particleCount]; s.GetParticles(all); return all; }

    /// <summary>
    /// Each particle should lie on an axis, at its remaining share of life times that axis's
    /// radius. c is remainingLifetime / 5 wrapped by % 1, and r is 2 on the x axis or ry on the y
    /// axis. A particle with 3 s left on the ellipse's y axis gives c 0.6 and r 1, so its distance
    /// must be 0.6. Noise raises the upper bound to c × (2 + 4).
    /// </summary>
    [Fact]
    public void PolarMoversPlaceParticles()
    {
        ParticleSystem circle = null, ellipse = null, noise = null;
        Scene(() =>
        {
            Polar<PolarParticleMovement>(circle = Sys("Circle"));
            Polar<EllipsePolarParticleMovement>(ellipse = Sys("Ellipse")).YRadius = 1f;
            Polar<NoisePolarParticles>(noise = Sys("Noise")).NoiseRadiusAmount = 4f;
        });
        Seconds(2);
        foreach (var (s, ry, noisy) in new[] { (circle, 2f, 0f), (ellipse, 1f, 0f), (noise, 2f, 4f) })
            foreach (P p in All(s))
            {
                float c = p.remainingLifetime / 5 % 1, x = Mathf.Abs(p.position.x), y = Mathf.Abs(p.position.y), r = x > y ? 2 : ry;
                Assert.True(x < 1e-4f || y < 1e-4f); // on an axis
                Assert.InRange(x + y, c * r - 1e-3f, c * (r + noisy) + 1e-3f);
            }
        // Two seconds at 10 a second gives 20 particles, none old enough to die.
        Assert.Equal(20, circle.particleCount);
        // Dividing each distance by remaining life removes the shared scaling, and more than five
        // distinct ratios shows the noise differs from particle to particle.
        Assert.True(All(noise).Where(p => p.remainingLifetime < 4.5f).Select(p => System.MathF.Round((Mathf.Abs(p.position.x) + Mathf.Abs(p.position.y)) / p.remainingLifetime, 2)).Distinct().Count() > 5); // each particle's own noise
    }

    /// <summary>
    /// After the camera moves away, one frame runs before the snapshot. A second later the system
    /// is stopped, the culling component is disabled and the first particle's lifetime is frozen.
    /// Moving the camera back restarts both, and new emission lifts the count above the snapshot.
    /// </summary>
    [Fact]
    public void CullingPausesOffScreen()
    {
        ParticleSystem s = null; MonoBehaviour culling = null;
        var camera = Stage(() => culling = Polar<CullingPolarParticle>(s = Sys("Culled", Vector3.down * 3)))._camera;
        Seconds(1); // in the view over -2..8
        camera.MoveAndStayOnPlace(new Vector2(0, 7)); // view 2..12: the sphere (1.3 round -3) is out
        Run(1);
        P[] before = All(s);
        Seconds(1);
        Assert.False(s.isPlaying || culling.enabled);
        Assert.Equal(before[0].remainingLifetime, All(s)[0].remainingLifetime); // not ageing
        camera.MoveAndStayOnPlace(new Vector2(0, 3));
        Seconds(1);
        Assert.True(s.isPlaying && culling.enabled && s.particleCount > before.Length);
    }

    /// <summary>
    /// Exploding from (0, −1) must give each particle an upward speed between 2 and 3 times its
    /// height above y −1, so speed grows with distance from that point; a particle at y 4 must move
    /// up at 10 to 15.
    /// </summary>
    [Fact]
    public void ExplosionPushesAway()
    {
        ExplodeParticleSystem e = null; ParticleSystem s = null; int calls = 0;
        Scene(() => (e = (s = Sys("Burst")).gameObject.AddComponent<ExplodeParticleSystem>()).minExplosionSpeed = 2);
        e.maxEplosionSpeed = 3;
        e.explosionEvent.AddListener(() => calls++);
        Seconds(1);
        e.Explode(Vector3.down);
        Assert.All(All(s), p => Assert.InRange(p.velocity.y / (p.position.y + 1), 2, 3));
        int count = s.particleCount;
        Seconds(0.5f);
        // Exactly one explosionEvent call, and no new particles in the half second after, although
        // the system was playing before.
        Assert.Equal((1, count), (calls, s.particleCount)); // emission stopped
    }

    [Fact]
    public void KillLinePlaysImpact()
    {
        ParticleSystem s = null, impact = null;
        Scene(() =>
        {
            var kill = (s = Sys("Rain")).gameObject.AddComponent<ParticleKillDistance>();
            kill.floor = Obj("Floor", Vector3.up * 2, s.transform).transform;
            kill.impactParticles = impact = Sys("Impact", default, s.transform);
        });
        // Stopped first so that isPlaying at the end shows the kill line started it again.
        impact.Stop();
        float top = 0;
        // Over 120 frames the highest particle ever seen is tracked, to show that none passes the
        // floor child 2 units up.
        for (int i = 0; i < 120; i++) { Run(1); foreach (P p in All(s)) top = Mathf.Max(top, p.position.y); }
        Assert.Equal((2f, 2f), (System.MathF.Round(top, 3), impact.transform.localPosition.y));
        // The impact system has moved to the floor's height and is playing, and at most 5
        // particles remain alive.
        Assert.True(impact.isPlaying && s.particleCount <= 5);
    }

    [Fact]
    public void EmissionFollowsSize()
    {
        ParticleSystem sized = null, loose = null, shaped = null;
        Scene(() =>
        {
            sized = Sys("Sized", default, Example.GameScenes.Box("Box", default, new Vector2(2, 3)).transform);
            loose = Sys("Loose");
            foreach (var s in new[] { sized, loose }) s.gameObject.AddComponent<ParticleSystemAmountSetter>().baseAmount = 10;
            sized.GetComponent<ParticleSystemAmountSetter>().baseVolume = 2;
            var shape = (shaped = Sys("Shaped")).shape;
            shape.length = 4;
            shaped.gameObject.AddComponent<SetEmissionBasedOnEmitterSize>().emissionPerLenght = 3;
        });
        Run(1);
        // Expected rates: sized, under a 2-by-3 box with base volume 2, gives 25; loose, with no
        // parent box, keeps its base 10; shaped gives its shape length 4 times 3 per unit, 12.
        Assert.Equal((25f, 10f, 12f), (sized.emissionRate, loose.emissionRate, shaped.emission.rateOverTime.constant));
    }

    /// <summary>
    /// The pool keeps one system per ID: the same ID returns the same instance, another ID returns
    /// a different one, and ID 7 returns null.
    /// </summary>
    [Fact]
    public void PoolOneCopyPerId()
    {
        ParticleSystemPool pool = Stage().levelParticleSystemPool;
        ParticleSystem wall = pool.RequestParticleSystem(ParticleSystemID.WallImpact);
        Assert.Same(wall, pool.RequestParticleSystem(ParticleSystemID.WallImpact));
        Assert.NotSame(wall, pool.RequestParticleSystem(ParticleSystemID.MissileImpact));
        Assert.Null(pool.RequestParticleSystem((ParticleSystemID)7));
    }
}
