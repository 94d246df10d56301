// Stand-in for the engine's Resources and TextAsset: text files under <app folder>/Resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Loads loose files from disk rather than built assets, trying only the listed text
    /// extensions. Only TextAsset or Object requests succeed, and a loaded asset is never unloaded.
    /// </summary>
    public class TextAsset : Object
    {
        public string text { get; }
        public byte[] bytes { get; }
        public TextAsset(string text) { this.text = text ?? ""; bytes = System.Text.Encoding.UTF8.GetBytes(this.text); }
        internal TextAsset(byte[] data) { bytes = data; text = System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); }
        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly string[] extensions = { ".json", ".txt", ".bytes", ".xml", ".csv" };
        static readonly Dictionary<string, TextAsset> loaded = new Dictionary<string, TextAsset>();

        // Reads Resources/<path>.<ext> under the app folder once; the same asset is returned afterwards; null when missing.
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) != typeof(TextAsset) && typeof(T) != typeof(Object)) return null;
            if (loaded.TryGetValue(path, out TextAsset cached)) return cached as T;
            foreach (string ext in extensions)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (!File.Exists(file)) continue;
                var asset = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                loaded[path] = asset;
                return asset as T;
            }
            return null;
        }

        public static Object Load(string path) { return Load<Object>(path); }
    }
}
