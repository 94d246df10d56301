/*
 * Tints a particle system or a sprite with the theme colour blended toward a fixed secondary
 * colour, using its own alpha. Start paints from the current level's scheme. SetColor paints from
 * a given scheme and caches the raw colour in levelColor, which UpdateColor reuses so blend or
 * alpha edits can be reapplied without a scheme.
 */
using UnityEngine;

namespace TapBounce
{
    public class InterpolatingParticleSystemColorSetter : SpriteColorSetter
    {
        public Color secondaryColor;

        public float alpha;

        [HideInInspector]
        public Color levelColor;

        public float interpolationValue = 0.5f;

        public override void SetColor(ColorScheme scheme)
        {
            levelColor = scheme.GetColor(color);
            // interpolationValue 0 keeps the theme colour and 1 gives secondaryColor; for example,
            // white blended with black at 0.5 gives mid grey.
            Color targetColor = Color.Lerp(scheme.GetColor(color), secondaryColor, interpolationValue);
            // The theme's alpha is replaced, not blended.
            targetColor.a = alpha;
            ParticleSystem particleSystem = GetComponent<ParticleSystem>();
            particleSystem.startColor = targetColor;
        }

        /// <summary>
        /// Overrides the base Start so no SpriteRenderer is looked up; levelColor is not set here.
        /// </summary>
        protected override void Start()
        {
            Color targetColor = Color.Lerp(JumpingLevel._currentLevel.levelColorScheme.GetColor(color), secondaryColor, interpolationValue);
            targetColor.a = alpha;
            ParticleSystem particleSystem = GetComponent<ParticleSystem>();
            particleSystem.startColor = targetColor;
        }

        public void UpdateColor()
        {
            Color targetColor = Color.Lerp(levelColor, secondaryColor, interpolationValue);
            targetColor.a = alpha;
            ParticleSystem particleSystem = GetComponent<ParticleSystem>();
            particleSystem.startColor = targetColor;
        }
    }


    /// <summary>
    /// Same blend as the particle version above, written to a SpriteRenderer.
    /// </summary>
    public class InterpolatingSpriteColorSetter : SpriteColorSetter
    {
        public Color secondaryColor;

        public float alpha;

        [HideInInspector]
        public Color levelColor;

        public float interpolationValue = 0.5f;

        public override void SetColor(ColorScheme scheme)
        {
            levelColor = scheme.GetColor(color);
            Color targetColor = Color.Lerp(scheme.GetColor(color), secondaryColor, interpolationValue);
            targetColor.a = alpha;
            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
            spriteRenderer.color = targetColor;
        }

        protected override void Start()
        {
            Color targetColor = Color.Lerp(JumpingLevel._currentLevel.levelColorScheme.GetColor(color), secondaryColor, interpolationValue);
            targetColor.a = alpha;
            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
            spriteRenderer.color = targetColor;
        }

        /// <summary>
        /// Reblends from whatever levelColor holds, normally the value cached by the last SetColor.
        /// </summary>
        public void UpdateColor()
        {
            Color targetColor = Color.Lerp(levelColor, secondaryColor, interpolationValue);
            targetColor.a = alpha;
            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
            spriteRenderer.color = targetColor;
        }
    }
}
