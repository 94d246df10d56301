/*
 * Tests JumpGameCamera and PlatformerCamera: band following, limit clamping, held positions, pans,
 * offsets and screen shake. Level builds the standard stage and stores its camera twice, once
 * typed for calls and once as the component whose transform is read. At advances time and compares
 * the rig's position, rounded to two decimals, with z fixed at -10. Shaken runs ten seconds of
 * frames and reports how far the rig strayed.
 */
using TapBounce;
using UnityEngine;
using Xunit;

namespace GameTests;

// Stage's rig: a view 10 high, limit points at y -2 and 12, so the centre ranges over 3..7.
public class CameraTests : EngineTest
{
    JumpGameCamera cam;
    Component rig;
    Transform player;

    /// <summary>
    /// cam and rig are the same camera object: cam is used for calls and rig for reading the
    /// position.
    /// </summary>
    void Level() { JumpingLevel l = Stage(); (cam, rig, player) = (l._camera, l._camera, l.player.transform); }

    void Put(float y) => player.position = new Vector3(2, y, 0);

    /// <summary>
    /// The expected value is compared as one tuple so that any failure shows all three coordinates
    /// together.
    /// </summary>
    void At(float s, float x, float y)
    {
        Seconds(s);
        Vector3 p = rig.transform.position;
        Assert.Equal((x, y, -10f), (System.MathF.Round(p.x, 2), System.MathF.Round(p.y, 2), p.z));
    }

    /// <summary>
    /// Builds a shake with n hops whose intensity falls linearly from 1 to 0 over the first half of
    /// its progress.
    /// </summary>
    static ScreenShakeInfo Shake(int n) => new() { amount = n, intensity = 1, speed = 10, speedEasing = Linear(), intensityEasing = AnimationCurve.Linear(0, 1, 0.5f, 0) };

    /// <summary>
    /// Runs 600 frames and returns the largest per-axis distance from (x, y) seen on any of them.
    /// </summary>
    float Shaken(float x, float y)
    {
        float most = 0;
        for (int i = 0; i < 600; i++) { Run(1); Vector3 p = rig.transform.position; most = Mathf.Max(most, Mathf.Max(Mathf.Abs(p.x - x), Mathf.Abs(p.y - y))); }
        return most;
    }

    [Fact]
    public void FollowsBandWithLookAhead()
    {
        Level();
        // The player's x of 2 never moves the camera off x 0. The last step, y 30, is clamped to
        // the top centre limit of 7.
        cam.DownLookAheadDistanceX = 0.5f; At(0, 0, 3);
        // Band exits set the look-ahead: up +1, down -0.5; moves inside it change nothing.
        foreach ((float py, float y) in new[] { (6.5f, 6.5f), (6f, 6.5f), (4f, 4.5f), (30f, 7f) }) { Put(py); At(2, 0, y); }
    }

    [Fact]
    public void HoldsLimitsAndForceMove()
    {
        Level();
        cam.MoveAndStayOnPlace(new Vector2(2, 20)); // y clamped, x kept
        At(0.1f, 2, 7);
        cam.ForceMove(5); // the hold keeps running
        At(0, 0, 5);
        At(0.1f, 2, 7);
        cam.MoveAndStayOnPlace(new Vector2(0, 3));
        cam.MoveCameraBottomY(0); // centre limit 5 pushes the held view
        At(0.1f, 0, 5);
        // However low the bottom is set, the lowest centre stays at 3, the stage's original floor.
        cam.MoveCameraBottomY(-20); Assert.Equal(3, cam.GetCameraLowestPossiblePosition());
        cam.MoveCameraTopY(30);
        cam.EnterGamePlayState();
        // A top at 30 lets the centre reach 30 - 5 = 25.
        Put(100); At(3, 0, 25);
        cam.MoveCameraTopY(-30); At(0.1f, 0, 3); // not below the original floor
        cam.StayOnPlaceBoundless();
        // In boundless mode ForceMove reaches 20, beyond any limit.
        cam.ForceMove(20); At(0.1f, 0, 20);
        cam.worldTopLeftLimitPoint.position = new Vector3(-3, 8); // 8 - 5 < 0 + 5: both become 4
        cam.worldBottomRightLimitPoint.position = new Vector3(3, 0);
        cam.transform.position = new Vector3(1, 20, -10);
        cam.StayPutAtStart = true;
        // StayPutAtStart keeps the transform's x of 1 but clamps y to the collapsed value of 4.
        cam.Initialize(player); At(0.1f, 1, 4);
        cam.EnterGamePlayState();
        // Once gameplay starts, x returns to 0 and y stays at 4 because the limits have collapsed.
        Put(0); At(1, 0, 4);
    }

    [Fact]
    public void PansEaseAndReturn()
    {
        Level();
        cam.MoveAndStayOnPlace(new Vector2(0, 7));
        cam.MoveCameraBottomY(2);
        // The pan takes 2s from 7 to 3 along a linear curve, so after 1s the centre is halfway, at
        // 5.
        cam.PlayerDeathCameraPan(2, new Vector2(0, 3), Linear(), 0); At(1, 0, 5);
        Put(50); At(2, 0, 3); // held again
        cam.PlayerDeathCameraPan(10, new Vector2(0, 7), Linear(), 4); // 4 units at 4/s
        // Halfway through the 1s pan from 3 to 7 the centre is at 5, and by 1.1s it has arrived.
        At(0.5f, 0, 5);
        At(0.6f, 0, 7);
    }

    [Fact]
    public void OffSetAndShakeAreAddedOnce()
    {
        Level();
        cam.EnterGamePlayState(); Put(5); Seconds(2);
        cam.AddScreenShake(Shake(3)); // the followed position does not take up the shake
        Assert.InRange(Shaken(0, 5), 0.01f, 0.34f);
        cam.CameraOffSet = new Vector3(0, 1, -10);
        // The offset's y of 1 moves the followed 5 to 6.
        At(1, 0, 6);
        cam.MoveAndStayOnPlace(new Vector2(0, 4)); At(0.1f, 0, 5);
        // Halfway from 4 to 6 is 5, and adding the offset once gives 6.
        cam.PlayerDeathCameraPan(2, new Vector2(0, 6), Linear(), 0); At(1, 0, 6);
    }

    [Fact]
    public void ShakeCountsDownHops()
    {
        JumpGameCamera fresh = null;
        // This camera is never initialized, so its shake must leave no trace.
        Scene(() => fresh = Example.GameScenes.BuildCamera(-2, 12));
        fresh.AddScreenShake(Shake(3)); // ignored before Initialize
        Level();
        cam.MoveAndStayOnPlace(new Vector2(0, 5));
        foreach (int n in new[] { 1, 2 }) // a first-frame hop, then one home
        {
            cam.AddScreenShake(Shake(n));
            // A shake of one or two hops leaves the rig exactly at rest.
            Assert.Equal(0, Shaken(0, 5));
        }
        cam.AddScreenShake(Shake(3)); // one real hop, intensity at progress 1/3
        Assert.InRange(Shaken(0, 5), 0.01f, 0.34f);
        // Once the shake is over, the rig is back at its rest point.
        At(0, 0, 5);
    }

    [Fact]
    public void PlatformerFollowsClampsShakes()
    {
        PlatformerCamera pc = null;
        Scene(() =>
        {
            GameObject o = Obj("Rig");
            o.tag = "MainCamera";
            o.AddComponent<Camera>().aspect = 16f / 9f; // 10 high, 17.78 wide
            rig = pc = o.AddComponent<PlatformerCamera>();
            pc.worldTopLeftLimitPoint = Obj("TL", new Vector3(-20, 20)).transform;
            pc.worldBottomRightLimitPoint = Obj("BR", new Vector3(20, -20)).transform;
            (pc.SmoothDampTime, pc.offSet, pc.targetPositionOffSet) = (0.1f, new Vector3(1, 0, -10), Vector3.up);
            player = Obj("Player", new Vector3(3, 4)).transform;
        });
        // The player (3, 4) plus targetPositionOffSet up gives (3, 5), and the offSet's x of 1
        // makes it (4, 5).
        pc.Initialize(player); At(0, 4, 5); At(1, 4, 5);
        // x is clamped to 20 - 8.89 = 11.11 and then gets the +1, giving 12.11. y is clamped to
        // -20 + 5 = -15.
        player.position = new Vector3(50, -50); At(2, 12.11f, -15); // offSet added once, after the clamp
        // x is clamped to -20 + 8.89 = -11.11 and then gets the +1, giving -10.11. y is clamped to
        // 15.
        player.position = new Vector3(-50, 50); At(2, -10.11f, 15);
        pc.worldTopLeftLimitPoint.position = new Vector3(0, 8); // collapse to (5, 4)
        pc.worldBottomRightLimitPoint.position = new Vector3(10, 0);
        // Both limit spans are narrower than the view, so the centre is fixed at their midpoint
        // (5, 4), shown at x 6 after the offset.
        pc.Initialize(player); At(0, 6, 4);
        pc.ShakeScreen(Shake(3));
        Assert.InRange(Shaken(6, 4), 0.01f, 0.34f);
        At(0, 6, 4);
    }
}
