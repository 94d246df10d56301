/*
 * Sets a particle system's start colour from the current level's scheme in Start, or from a given
 * scheme in SetColor.
 */
using UnityEngine;
namespace TapBounce
{
    public class ParticleSystemColorSetter : SpriteColorSetter
    {
        ParticleSystem system;
        protected override void Start()
        {
            system = GetComponent<ParticleSystem>();
            system.startColor = JumpingLevel._currentLevel.levelColorScheme.GetColor(color);
        }

        public override void SetColor(ColorScheme scheme)
        {
            // Looks the component up again rather than using the cached field, so it works even
            // before Start has run, such as during an editor repaint.
            ParticleSystem system = GetComponent<ParticleSystem>();
            system.startColor = scheme.GetColor(color);
        }
    }
}
