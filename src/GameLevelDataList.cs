using System;
using UnityEngine;

namespace TapBounce{
	/// <summary>
	/// Reads the level list and the game's globals from the data file shipped in Resources.
	/// </summary>
	public static class GameLevelDataList{
		public const string DataFile = "GameLevelData";

		[Serializable]
		class GameLevelDataFile{
			public LevelData[] levels;
			public GameGlobals globals;
		}

		static GameLevelDataFile Load()
		{
			return JsonUtility.FromJson<GameLevelDataFile>(Resources.Load<TextAsset>(DataFile).text);
		}

		public static LevelData[] LoadLevelData()
		{
			return Load().levels;
		}

		public static GameGlobals LoadGlobalsAndroid()
		{
			return Load().globals;
		}
	}
}
