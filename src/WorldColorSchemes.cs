/*
 * Three world colour schemes that a level transition can switch to.
 */
namespace TapBounce{
public enum WorldColorSchemes { World1, World2, World3 }
}
