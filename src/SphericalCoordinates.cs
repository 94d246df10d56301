/*
 * Holds a point as radius, polar and elevation in radians. The constructor reads a Cartesian
 * vector into these through SetRadius and SetRotation, Rotate adds steps through the same limits,
 * and toCartesian converts back. Polar turns in the x–z plane from +x toward +z, and elevation
 * rises from that plane toward +y.
 */
using UnityEngine;

namespace TapBounce{
	/// <summary>
	/// A point as radius, polar and elevation angles (radians), each kept in its range; an angle whose range is a
	/// whole turn wraps around instead of stopping at the ends.
	/// </summary>
	public class SphericalCoordinates{
		public float radius, polar, elevation;
		float minRadius, maxRadius, minPolar, maxPolar, minElevation, maxElevation;

		public SphericalCoordinates(Vector3 cartesian, float minRadius, float maxRadius, float minPolar, float maxPolar, float minElevation, float maxElevation)
		{
			this.minRadius = minRadius;
			this.maxRadius = maxRadius;
			this.minPolar = minPolar;
			this.maxPolar = maxPolar;
			this.minElevation = minElevation;
			this.maxElevation = maxElevation;
			float length = cartesian.magnitude;
			SetRadius(length);
			// A zero vector gets elevation 0, which avoids dividing by zero. The clamp keeps
			// rounding from pushing y/length just past ±1, where Asin gives NaN.
			float elevationAngle = length > 0 ? Mathf.Asin(Mathf.Clamp(cartesian.y / length, -1, 1)) : 0;
			SetRotation(Mathf.Atan2(cartesian.z, cartesian.x), elevationAngle);
		}

		public SphericalCoordinates SetRadius(float newRadius)
		{
			radius = Mathf.Clamp(newRadius, minRadius, maxRadius);
			return this;
		}

		public SphericalCoordinates SetRotation(float newPolar, float newElevation)
		{
			polar = KeepInRange(newPolar, minPolar, maxPolar);
			elevation = KeepInRange(newElevation, minElevation, maxElevation);
			return this;
		}

		public SphericalCoordinates Rotate(float polarStep, float elevationStep)
		{
			return SetRotation(polar + polarStep, elevation + elevationStep);
		}

		public Vector3 toCartesian
		{
			get
			{
				float flat = radius * Mathf.Cos(elevation);
				return new Vector3(flat * Mathf.Cos(polar), radius * Mathf.Sin(elevation), flat * Mathf.Sin(polar));
			}
		}

		static float KeepInRange(float angle, float min, float max)
		{
			// Example with min -π and max π: an angle of 3.5 wraps to Repeat(3.5+π, 2π) - π ≈
			// -2.78. A range smaller than a whole turn clamps instead.
			if(Mathf.Approximately(max - min, Mathf.PI * 2))
			{
				return Mathf.Repeat(angle - min, max - min) + min;
			}
			return Mathf.Clamp(angle, min, max);
		}
	}
}
