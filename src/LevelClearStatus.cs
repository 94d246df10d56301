/*
 * Declares three clear states, Cleared, Unlocked and Locked, valued zero to two.
 */
namespace TapBounce{
public enum LevelClearStatus { Cleared, Unlocked, Locked }
}
