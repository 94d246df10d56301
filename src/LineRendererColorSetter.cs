/*
 * Paints a LineRenderer with one theme colour at both ends, giving a solid line. Start uses the
 * current level's scheme; SetColor uses any scheme it is given.
 */
using UnityEngine;

namespace TapBounce
{
    public class LineRendererColorSetter : SpriteColorSetter
    {
        public override void SetColor(ColorScheme scheme)
        {
            LineRenderer lineRenderer = GetComponent<LineRenderer>();
            lineRenderer.startColor = scheme.GetColor(color);
            lineRenderer.endColor = scheme.GetColor(color);
        }

        /// <summary>
        /// Overrides the base Start so the object needs no SpriteRenderer.
        /// </summary>
        protected override void Start()
        {
            LineRenderer lineRenderer = GetComponent<LineRenderer>();
            Color targetColor = JumpingLevel._currentLevel.levelColorScheme.GetColor(color);
            lineRenderer.endColor = targetColor;
            lineRenderer.startColor = targetColor;
        }
    }
}
