/*
 * Keys referenced sound events; the splash maps NormalWallBounce to the bounce path.
 */
namespace TapBounce{
public enum SFXreference { NormalWallBounce }
}
