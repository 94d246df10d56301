using System.IO;
using UnityEngine;

namespace TapBounce{
	/// <summary>
	/// Writes the save data as JSON to a file in the player's data folder and reads it back.
	/// </summary>
	public static class Saving{
		public static string SavePath
		{
			get { return Path.Combine(Application.persistentDataPath, "save.json"); }
		}

		/// <summary>
		/// The saved data, or fresh data (full volumes, nothing cleared) when there is no save yet.
		/// </summary>
		public static SaveData LoadData()
		{
			if(!File.Exists(SavePath))
			{
				return new SaveData();
			}
			return JsonUtility.FromJson<SaveData>(File.ReadAllText(SavePath));
		}

		public static void SaveData(SaveData data, string path)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, JsonUtility.ToJson(data));
		}
	}
}
