// Stand-in for the engine's Application and Cursor: settable folders and flags.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath = Path.Combine(Path.GetTempPath(), "EngineStubs", "Data");
        static string persistent = Path.Combine(Path.GetTempPath(), "EngineStubs", "Persistent");

        // Created on first use, as the engine's persistent folder always exists.
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(persistent); return persistent; }
            set { persistent = value; }
        }
    }

    public static class Cursor
    {
        public static bool visible = true;
    }
}
