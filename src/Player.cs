using UnityEngine;

namespace TapBounce{
	/// <summary>
	/// The orbit level's player, placed on a planet's orbit.
	/// </summary>
	public class Player : MonoBehaviour{
		public OrbitingPlanet currentPlanet;

		/// <summary>
		/// Puts the player on the planet's orbit at degrees (zero along +x, counterclockwise) and starts orbiting it.
		/// </summary>
		public void TeleportToOrbit(OrbitingPlanet planet, float degrees)
		{
			float radians = degrees * Mathf.Deg2Rad;
			transform.position = planet.CentralTransform.position + new Vector3(Mathf.Cos(radians), Mathf.Sin(radians), 0) * planet.Radius;
			currentPlanet = planet;
			planet.StartOrbitingThisPlanet();
		}
	}
}
