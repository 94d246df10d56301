/*
 * Four color setters apply a color-scheme entry to different components: a world-space TextMeshPro
 * text, a UI Button, a UI Image and a TextMeshProUGUI text. Each one overrides two members
 * inherited from SpriteColorSetter. Start reads the scheme from JumpingLevel._currentLevel when
 * the object starts, and SetColor applies whatever scheme it is given later. In both cases the
 * inherited color field picks the entry, so the same entry sets the color at start and on every
 * later SetColor call.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace TapBounce{
public class TextColorSetter : SpriteColorSetter //changes a TMP_Text's color and recieves data pings
{
    protected override void Start()
    {
        // This runs at start, so JumpingLevel._currentLevel must already be set and the object
        // must carry a TextMeshPro component, or the access throws.
        GetComponent<TextMeshPro>().color = JumpingLevel._currentLevel.levelColorScheme.GetColor(color);
    }

    public override void SetColor(ColorScheme scheme)
    {
        GetComponent<TextMeshPro>().color = scheme.GetColor(color);
    }
}

public class UIButtonColorSetter : SpriteColorSetter //changes a UI button's color and recieves data pings
{
    public ColorSchemeEntry HighlightColor;

    public override void SetColor(ColorScheme scheme)
    {
        Button button = GetComponent<Button>();
        // ColorBlock is a struct, so this edits a copy, and the assignment at the end is what
        // reaches the button; editing button.colors in place would change nothing.
        ColorBlock colors = button.colors;
        colors.normalColor = scheme.GetColor(color);

        Color highlightColor = scheme.GetColor(HighlightColor);
        colors.highlightedColor = highlightColor;
        colors.pressedColor = highlightColor;

        button.colors = colors;
    }

    protected override void Start()
    {
        Button button = GetComponent<Button>();
        ColorBlock colors = button.colors;
        colors.normalColor = JumpingLevel._currentLevel.levelColorScheme.GetColor(color);

        Color highlightColor = JumpingLevel._currentLevel.levelColorScheme.GetColor(HighlightColor);
        colors.highlightedColor = highlightColor;
        colors.pressedColor = highlightColor;

        button.colors = colors;
    }
}

public class UIImageColorSetter : SpriteColorSetter //changes a UI image's color and recieves data pings
{
    protected override void Start()
    {
        GetComponent<Image>().color = JumpingLevel._currentLevel.levelColorScheme.GetColor(color);
    }

    public override void SetColor(ColorScheme scheme)
    {
        GetComponent<Image>().color = scheme.GetColor(color);
    }
}

public class UITextColorSetter : SpriteColorSetter //changes a TMP_UI_Text's color and recieves data pings
{
    protected override void Start()
    {
        GetComponent<TMPro.TextMeshProUGUI>().color = JumpingLevel._currentLevel.levelColorScheme.GetColor(color);
    }

    public override void SetColor(ColorScheme scheme)
    {
        GetComponent<TMPro.TextMeshProUGUI>().color = scheme.GetColor(color);
    }
}
}
