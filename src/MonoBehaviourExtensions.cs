/*
 * Provides extension helpers: one sets a component's enabled flag, one recolours a UI
 * button, one turns a partly typed character array into text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace TapBounce
{
    public static class MonoBehaviourExtensions
    {
        public static void Pause(this MonoBehaviour monoObject, bool state)
        {
            // state goes straight to enabled, so true resumes the component and false stops its
            // Update calls.
            monoObject.enabled = state;
        }

        public static void ChangeColors(this Button button, Color baseColor, Color highlightColor, Color ClickedColor)
        {
            // ColorBlock is a struct, so it is copied, edited and assigned back; editing
            // button.colors in place would have no effect.
            ColorBlock colorBlock = button.colors;
            colorBlock.normalColor = baseColor;
            colorBlock.highlightedColor = highlightColor;
            colorBlock.pressedColor = ClickedColor;
            // Disabled buttons look the same as normal ones.
            colorBlock.disabledColor = baseColor;
            button.colors = colorBlock;
        }

        /// <summary>
        /// The characters typed so far: the array's unused slots hold '\0' and are left out.
        /// </summary>
        public static string ArrayToString(this char[] characters)
        {
            return new string(characters).Replace("\0", string.Empty);
        }
    }
}
