/*
 * Keeps the current theme's three colours on a scene component and paints them onto every
 * SpriteColorSetter, in the editor too. It can load its colours from a LevelColorData asset or
 * write them back to one.
 */
using UnityEngine;

namespace TapBounce
{
    [System.Serializable]
    [ExecuteInEditMode]
    public class ColorScheme : MonoBehaviour
    {
        
        public Color foreGround;
        public Color backGround;
        public Color danger;

        public WorldColorSchemes schemeID;

        public LevelColorData levelColorData;

        public void SetColorsInScene()
        {
            // This also finds subclasses, so sprite, line and particle setters all repaint;
            // inactive objects are skipped.
            SpriteColorSetter[] setters = FindObjectsOfType<SpriteColorSetter>();

            foreach (SpriteColorSetter colorSetter in setters)
            {
                colorSetter.SetColor(this);
            }
        }

        /// <summary>
        /// Any entry other than Background or Foreground gets the danger colour.
        /// </summary>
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
        /// Copies the asset into this component and repaints; does nothing without an asset.
        /// </summary>
        public void RevertToColorData()
        {
            if (levelColorData == null)
            {
                return;
            }

            foreGround = levelColorData.foreGround;
            backGround = levelColorData.backGround;
            danger = levelColorData.danger;
            schemeID = levelColorData.world;
            SetColorsInScene();
        }

        /// <summary>
        /// Writes into the shared asset, so every user of that LevelColorData sees the change; no
        /// repaint follows.
        /// </summary>
        public void UpdateColorDate()
        {
            if (levelColorData != null)
            {
                levelColorData.backGround = backGround;
                levelColorData.danger = danger;
                levelColorData.foreGround = foreGround;
                levelColorData.world = schemeID;
            }
        }
    }
}
