using System;

namespace TapBounce{
	/// <summary>
	/// The pitch of the player's jump sound: minPitch as far from the goal as the player starts the level, maxPitch at the goal.
	/// </summary>
	[Serializable]
	public class JumpDistancePitchSettings{
		public float minPitch = 1f;
		public float maxPitch = 2f;
	}
}
