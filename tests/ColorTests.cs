/*
 * Tests the colour setters, ColorScheme repainting, LevelColorData replacement and copying, and
 * the button and interpolating setters. Paint attaches a setter of type S for a scheme entry and
 * returns the component of type T that it colours. C reads that component's colour whatever its
 * type. Data builds a LevelColorData asset from three colours. Most tests paint through Stage's
 * scheme and compare colours after a frame or after an explicit scheme call.
 */
using System.Linq;
using TapBounce;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using E = TapBounce.ColorSchemeEntry;

namespace GameTests;

public class ColorTests : EngineTest
{
    static readonly Color R = Color.red, W = Color.white, G = Color.green, B = Color.black, Y = Color.yellow;

    /// <summary>
    /// The setter is added before the painted component, so it must already exist when the
    /// component arrives.
    /// </summary>
    static T Paint<S, T>(E entry) where S : SpriteColorSetter where T : Component
    {
        var o = Obj(typeof(S).Name);
        o.AddComponent<S>().color = entry;
        return o.AddComponent<T>();
    }

    /// <summary>
    /// A line renderer counts only when its start and end colours match, and any other case gives
    /// the default colour.
    /// </summary>
    static Color C(Component c) => c switch
    {
        SpriteRenderer s => s.color,
        Graphic g => g.color,
        LineRenderer l => l.startColor.Equals(l.endColor) ? l.endColor : default,
        ParticleSystem p => p.startColor,
        _ => default,
    };

    /// <summary>
    /// Reads the normal, highlighted and pressed colours of the button as one tuple.
    /// </summary>
    static (Color, Color, Color) Block(Button b) => (b.colors.normalColor, b.colors.highlightedColor, b.colors.pressedColor);

    static LevelColorData Data(Color fore, Color back, Color danger)
    {
        var d = ScriptableObject.CreateInstance<LevelColorData>();
        (d.foreGround, d.backGround, d.danger) = (fore, back, danger);
        return d;
    }

    [Fact]
    public void SettersPaintAndRepaint()
    {
        Component[] painted = null;
        ColorScheme scheme = Stage(() => painted = new Component[]
        {
            Paint<SpriteColorSetter, SpriteRenderer>(E.Danger), Paint<SpriteColorSetter, SpriteRenderer>(E.Danger),
            Paint<LineRendererColorSetter, LineRenderer>(E.Danger), Paint<ParticleSystemColorSetter, ParticleSystem>(E.Background),
            Paint<TextColorSetter, TextMeshPro>(E.Background), Paint<UITextColorSetter, TextMeshProUGUI>(E.Danger),
            Paint<UIImageColorSetter, Image>(E.Background),
        }).levelColorScheme;
        Run(1);
        Color k = scheme.backGround;
        // The Stage scheme paints Danger entries red. The background colour is read from the
        // scheme rather than assumed.
        Assert.Equal(new[] { R, R, R, k, k, R, k }, painted.Select(C));
        // Reverting copies the asset and world in and repaints the active setters of every kind.
        scheme.levelColorData = Data(G, B, Y);
        scheme.levelColorData.world = WorldColorSchemes.World3;
        // This inactive setter must keep its old red colour through the revert.
        painted[1].gameObject.SetActive(false);
        scheme.RevertToColorData();
        Assert.Equal(new[] { Y, R, Y, B, B, Y, B }, painted.Select(C));
        // Reverting also takes the scheme's ID from the asset's world.
        Assert.Equal(WorldColorSchemes.World3, scheme.schemeID);
        Assert.Empty(EngineLoop.Errors);
    }

    [Fact]
    public void AssetWriteReplaceCopy()
    {
        var scheme = Obj("Scheme").AddComponent<ColorScheme>();
        var sprite = Paint<SpriteColorSetter, SpriteRenderer>(E.Danger);
        scheme.RevertToColorData(); // no asset: nothing happens
        (scheme.danger, scheme.schemeID, scheme.levelColorData) = (R, WorldColorSchemes.World2, Data(B, B, B));
        scheme.UpdateColorDate(); // writes the asset, no repaint
        // The sprite was never repainted, so it keeps its default white.
        Assert.Equal((R, WorldColorSchemes.World2, W), (scheme.levelColorData.danger, scheme.levelColorData.world, sprite.color));

        LevelColorData data = Data(W, B, R);
        (data.world, data.backgroundMusic) = (WorldColorSchemes.World2, "m");
        data.ReplaceColors(); // no replacement: nothing happens
        data.replacementColor = Data(G, Y, B);
        data.ReplaceColors(); // the world and music stay
        Assert.Equal((G, Y, B, WorldColorSchemes.World2, "m"), (data.foreGround, data.backGround, data.danger, data.world, data.backgroundMusic));

        LevelColorData target = Data(W, W, W), source = Data(R, G, B);
        // The first pair has no newColors and is skipped. The second pair copies its source into
        // the shared target.
        Scene(() => Obj("Copy").AddComponent<CopyColorSchemeToAnother>().pairs = new[] { new LeveLColorDataPair { target = target }, new LeveLColorDataPair { target = target, newColors = source } });
        Run(1);
        Assert.Equal((R, G, B), (target.foreGround, target.backGround, target.danger));
    }

    [Fact]
    public void ButtonAndBlendingSetters()
    {
        Button button = null; SpriteRenderer sprite = null; ParticleSystem ps = null;
        ColorScheme scheme = Stage(() =>
        {
            (button = Paint<UIButtonColorSetter, Button>(E.Foreground)).GetComponent<UIButtonColorSetter>().HighlightColor = E.Danger;
            sprite = Paint<InterpolatingSpriteColorSetter, SpriteRenderer>(E.Foreground);
            ps = Paint<InterpolatingParticleSystemColorSetter, ParticleSystem>(E.Foreground);
        }).levelColorScheme;
        dynamic s = sprite.GetComponent<InterpolatingSpriteColorSetter>(), p = ps.GetComponent<InterpolatingParticleSystemColorSetter>();
        foreach (dynamic d in new[] { s, p }) (d.secondaryColor, d.alpha) = (B, 0.25f);
        Run(1);
        // The default blend is halfway from the white foreground to the black secondary, and the
        // alpha is set to 0.25.
        var grey = new Color(0.5f, 0.5f, 0.5f, 0.25f); // halfway to black, alpha replaced
        Assert.Equal((grey, grey, default(Color)), (sprite.color, ps.startColor, (Color)s.levelColor)); // Start caches nothing
        // Normal takes the foreground colour and highlighted takes Danger. Pressed follows the
        // highlight.
        Assert.Equal((W, R, R), Block(button));
        (scheme.foreGround, scheme.danger) = (R, G);
        scheme.SetColorsInScene(); // caches red
        Assert.Equal((R, G, G), Block(button)); // pressed takes the highlight
        scheme.foreGround = G;
        s.interpolationValue = p.interpolationValue = 0f;
        s.UpdateColor(); p.UpdateColor();
        // After SetColorsInScene, UpdateColor blends from the cached red, not from the scheme's
        // new green. At interpolation 0 that gives pure red with the alpha at 0.25.
        Assert.Equal(new[] { new Color(1, 0, 0, 0.25f) }, new[] { sprite.color, ps.startColor }.Distinct());
        button.ChangeColors(B, Y, R);
        Assert.Equal(((B, Y, R), B), (Block(button), button.colors.disabledColor)); // disabled as normal
    }
}
