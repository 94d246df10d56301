/*
 * Declares three states in order: CoolDown, ActiveTime, then WarningTime.
 */
namespace TapBounce{
public enum FlippingObstacleState { CoolDown, ActiveTime, WarningTime }
}
