// Stand-in for the engine's UI graphics: coloured images and buttons that draw nothing.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic { }

    public struct ColorBlock
    {
        /// <summary>
        /// Four colours only; Unity's ColorBlock adds selectedColor, colorMultiplier and
        /// fadeDuration.
        /// </summary>
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
    }

    /// <summary>
    /// Unlike Unity's Button, this one has no onClick event.
    /// </summary>
    public class Button : MonoBehaviour
    {
        public ColorBlock colors = new ColorBlock
        {
            normalColor = Color.white,
            highlightedColor = new Color(0.9608f, 0.9608f, 0.9608f),
            pressedColor = new Color(0.7843f, 0.7843f, 0.7843f),
            disabledColor = new Color(0.7843f, 0.7843f, 0.7843f, 0.502f)
        };
    }
}
