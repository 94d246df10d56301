using System;
using UnityEngine;

namespace TapBounce{
	/// <summary>
	/// How the player comes back after a death: the wait before the relaunch and the camera's pan back to the spawner.
	/// </summary>
	[Serializable]
	public class PlayerDeathInfo{
		public float respawnTime = 1f;
		public AnimationCurve deathCameraPanEasing;
		public float minCameraPanSpeed;
	}
}
