using System;

namespace TapBounce{
	/// <summary>
	/// The player's progress and sound settings, as written to the save file.
	/// </summary>
	[Serializable]
	public class SaveData{
		public float MusicVolume = 1f;
		public float SFXVolume = 1f;
		public bool Mute;
		public int[] clearedLevels = new int[0];
		public int lastRoomIndex;
		public bool GameHasBeenCompleted;
	}
}
