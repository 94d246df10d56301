/*
 * Describes one world's theme as an asset: three colours, the world it belongs to, and the FMOD
 * event for its music.
 */
using UnityEngine;
using FMODUnity;

namespace TapBounce
{
    public class LevelColorData : ScriptableObject
    {
        public Color foreGround;
        public Color backGround;
        public Color danger;

        public WorldColorSchemes world;

        /// <summary>
        /// Makes the inspector show an FMOD event picker for this string.
        /// </summary>
        [EventRef]
        public string backgroundMusic;

        public LevelColorData replacementColor;

        public Color GetColor(ColorSchemeEntry entry)
        {
            if (entry == ColorSchemeEntry.Background)
            {
                return backGround;
            }
            else if (entry == ColorSchemeEntry.Foreground)
            {
                return foreGround;
            }
            else
            {
                return danger;
            }
        }

        /// <summary>
        /// Changes this asset in place; the world and music stay, and nothing happens without a
        /// replacement.
        /// </summary>
        public void ReplaceColors()
        {
            if (replacementColor != null)
            {
                foreGround = replacementColor.foreGround;
                backGround = replacementColor.backGround;
                danger = replacementColor.danger;
            }
        }
    }
}
