/*
 * Identifies the two particle systems the splash pools with prefabs.
 */
namespace TapBounce{
public enum ParticleSystemID { WallImpact, MissileImpact }
}
