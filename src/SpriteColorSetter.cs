/*
 * Base colour setter that paints the SpriteRenderer with the theme entry chosen by color;
 * subclasses override both methods for other renderers.
 */
using UnityEngine;

namespace TapBounce
{
    public class SpriteColorSetter : MonoBehaviour
    {
        public ColorSchemeEntry color;

        public virtual void SetColor(ColorScheme scheme)
        {
            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
            spriteRenderer.color = scheme.GetColor(color);
        }

        protected virtual void Start()
        {
            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
            // JumpingLevel._currentLevel must be set before this Start runs.
            spriteRenderer.color = JumpingLevel._currentLevel.levelColorScheme.GetColor(color);
        }
    }
}
