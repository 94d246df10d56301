using System;

namespace TapBounce{
	/// <summary>
	/// Game-wide values read with the level list.
	/// </summary>
	[Serializable]
	public class GameGlobals{
		public int MainMenuIndex;
	}
}
