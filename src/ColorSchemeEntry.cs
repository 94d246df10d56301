/*
 * Declares the three colour slots a SpriteColorSetter can take from a scheme.
 */
namespace TapBounce{
public enum ColorSchemeEntry { Background, Foreground, Danger }
}
