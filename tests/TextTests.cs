// Text that types itself out.
using System.Collections.Generic;
using FMOD.Studio;
using FMODUnity;
using TapBounce;
using TMPro;
using UnityEngine;
using Xunit;

namespace GameTests;

public class TextTests : EngineTest
{
    /// <summary>
    /// Builds an object typing "HELLO" over Curve(0.5f) with a typing sound; mobileOnly sets both
    /// platform flags.
    /// </summary>
    static AppearingString Typed(string name, bool mobileOnly = false)
    {
        GameObject g = Obj(name);
        g.AddComponent<TextMeshPro>().text = "HELLO";
        var s = g.AddComponent<AppearingString>();
        s.appearingCurve = Curve(0.5f); s.AppearingSoundEffect = "event:/SFX/Typing";
        s.disableOnSomePlatforms = s.isMobile = mobileOnly;
        return s;
    }

    [Fact]
    public void AppearingStringTypesItsTextWithItsSound()
    {
        AppearingString s = null, fast = null;
        // The fast string has a short curve and no sound event, so it adds no instance.
        Scene(() => { s = Typed("Text"); fast = Typed("Fast"); (fast.appearingCurve, fast.AppearingSoundEffect) = (Curve(0.05f), ""); });
        var text = s.GetComponent<TextMeshPro>();
        // The scene start clears the text until Appear runs.
        Assert.Equal("", text.text);
        Run(1);
        s.Appear(); fast.Appear(); // five letters in three frames
        // Only changes are recorded, giving one entry per typed letter, each with a trailing '_'
        // until the text is complete.
        var seen = new List<string> { text.text };
        for (int i = 0; i < 40; i++)
        {
            Run(1);
            if (seen[seen.Count - 1] != text.text) seen.Add(text.text);
            // The typing sound plays while letters are still appearing.
            if (i == 10) Assert.True(RuntimeManager.Instances[0].Playing);
        }
        Assert.Equal("_|H_|HE_|HEL_|HELL_|HELLO", string.Join("|", seen)); // never a '\0' from the unused slots
        Assert.Equal("HELLO", fast.GetComponent<TextMeshPro>().text);
        InstanceRecord sound = Assert.Single(RuntimeManager.Instances);
        // Once typing ends, the sound stops with a fade-out and is released.
        Assert.Equal(STOP_MODE.ALLOWFADEOUT, sound.LastStopMode);
        Assert.True(sound.Released);
    }

    [Fact]
    public void AppearingStringOnceNotInactiveOrMobileSoundStopsOnDestroy()
    {
        AppearingString once = null, mobile = null, hidden = null;
        Scene(() => { once = Typed("Once"); mobile = Typed("Mobile", true); hidden = Typed("Hidden"); });
        // A mobile-only string is deactivated at scene start.
        Assert.False(mobile.gameObject.activeSelf);
        hidden.gameObject.SetActive(false);
        hidden.Appear();
        once.Appear();
        once.Appear();
        // Neither the inactive string nor the second Appear starts a sound.
        InstanceRecord sound = Assert.Single(RuntimeManager.Instances);
        Object.Destroy(once.gameObject);
        // Destroying the typing object stops its sound and releases it.
        Run(1); Assert.False(sound.Playing);
        Assert.True(sound.Released);
    }
}
