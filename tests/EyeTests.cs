using TapBounce;
using UnityEngine;
using Xunit;

namespace GameTests;

public class EyeTests : EngineTest
{
    // An eye at (0, 5): the pupil's ellipse is 2 wide and 1 high, seen out to 5; blinks take 0.5 s, 1 s apart.
    static T Eye<T>() where T : InteractiveEye
    {
        GameObject o = Obj("Eye", Vector3.up * 5);
        T eye = o.AddComponent<T>();
        eye.blinkingInformation = new() { lidTransform = Obj("Lid", default, o.transform).transform, blinkBaseLenght = 0.5f, coolDownBaseLenght = 1, blinkCurve = Linear() };
        eye.pupilTransform = Obj("Pupil", default, o.transform).transform;
        (eye.semiMajorAxe, eye.semiMinorAxe, eye.viewConeRadius, eye.movementSmoothing) = (2, 1, 5, 0.05f);
        return eye;
    }

    static float Lid(float s, InteractiveEye e) { Seconds(s); return e.blinkingInformation.lidTransform.localScale.y; }

    static void Pupil(float x, float y, dynamic eye)
    {
        Vector3 p = eye.pupilTransform.localPosition;
        Assert.Equal((x, y), (System.MathF.Round(p.x, 2), System.MathF.Round(p.y, 2)));
    }

    [Fact]
    public void EyeTracksBlinksShutsOpens()
    {
        InteractiveEye eye = null; Goal goal = null;
        Stage(() => { goal = Example.GameScenes.BuildGoal<Goal>(new Vector3(10, 5)); eye = Eye<InteractiveEye>(); });
        Assert.Equal(0.5f, Lid(0.25f, eye), 1); // blinks from the start, snapping open
        Assert.Equal(1, Lid(0.3f, eye));
        Pupil(2, 0, eye); // goal far right: the wide edge
        goal.transform.position = new Vector3(0, 7.5f); // above, half the cone away
        Seconds(0.5f); Pupil(0, 0.5f, eye);
        Assert.True(Lid(0.7f, eye) < 0.8f); // the next blink after the cool-down
        eye.ShutEye();
        Assert.Equal((0f, false), (Lid(2, eye), eye.enabled));
        Pupil(0, 0, eye);
        eye.OpenEye(Curve(0.5f), 1);
        Assert.Equal(0.5f, Lid(0.25f, eye), 1);
        Pupil(0, 0, eye); // no tracking until open
        Assert.Equal((1f, true), (Lid(0.5f, eye), eye.enabled));
        Pupil(0, 0.5f, eye);
        Assert.True(Lid(1.05f, eye) < 0.8f); // blinks again after the wait
    }

    [Fact]
    public void WorldEyeOpensAndCloses()
    {
        WorldInteractiveEye eye = null;
        Transform player = Stage(() =>
        {
            eye = Eye<WorldInteractiveEye>();
            (eye.EyeOpeningCeiling, eye.EyeOpeningFloor, eye.TrackingLostCeiling, eye.TrackingLostFloor) = (2, -2, 4, -4);
            eye.EyeOpeningCurve = eye.EyeClosingCurve = Curve(0.5f);
        }).player.transform;
        Assert.Equal(0, Lid(1, eye)); // player below: shut, no blinking
        // Opens in the window, closes above it while closeEye is set, stays open there once unset, and closes below the floor.
        foreach ((float y, float mid, float end) in new[] { (6f, 0.5f, 1f), (15f, 0.5f, 0f), (6f, 0.5f, 1f), (15f, 1f, 1f), (0f, 0.5f, 0f) })
        {
            player.position = Vector3.up * y;
            Assert.Equal(mid, Lid(0.25f, eye), 1);
            Assert.Equal(end, Lid(0.5f, eye));
            if (y == 6) Pupil(0, 0.2f, eye);
            if (y == 15) eye.closeEye = false;
        }
    }

    [Fact]
    public void CannonEyeTracksAndShakes()
    {
        HomingCannonEye eye = null; ShakingEye shake = null;
        JumpingLevel level = Stage(() =>
        {
            GameObject o = Obj("Cannon", Vector3.up * 5);
            eye = o.AddComponent<HomingCannonEye>();
            (eye.lidTransform, eye.pupilTransform, eye.semiMajorAxe, eye.semiMinorAxe, eye.viewConeRadius, eye.smoothingTime) = (o.transform, Obj("Pupil", default, o.transform).transform, 2, 1, 5, 0.05f);
            eye.eyeShake = shake = Obj("Shake").AddComponent<ShakingEye>();
            (shake.shakeAutomatically, shake.shakeIntensity, shake.shakeSpeed, shake.smoothingTime) = (false, 0.5f, 5, 0.05f);
        });
        level.player.transform.position = new Vector3(20, 5);
        Seconds(1); Pupil(2, 0, eye);
        level.player = Object.Instantiate(level.player, new Vector3(0, 7.5f), Quaternion.identity);
        eye.ResetAfterPlayerDeath();
        Seconds(1); Pupil(0, 0.5f, eye);
        shake.isShaking = true;
        Seconds(2);
        Assert.InRange((eye.pupilTransform.localPosition - eye.lastTargetPosition).magnitude, 0.01f, 0.71f);
        Assert.False(shake.enabled); // driven by the eye only
        shake.isShaking = false;
        Seconds(1); Pupil(0, 0.5f, eye);
    }
}
