// Stand-in for the Unity engine's Resources and TextAsset: prefabs the host registered under a path, and
// text files (.txt .xml .csv .json .bytes) from the Resources folder beside the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; private set; }
        public byte[] bytes { get; private set; }

        internal TextAsset(string text, byte[] bytes)
        {
            this.text = text;
            this.bytes = bytes;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly string[] textExtensions = { ".txt", ".xml", ".csv", ".json", ".bytes" };

        // Host handle: makes the (inactive-built) object an asset and serves it for Load(path).
        public static void Register(string path, GameObject prefab)
        {
            prefab.MarkAsAsset();
            prefabs[path] = prefab;
        }

        internal static void Clear()
        {
            prefabs.Clear();
        }

        public static Object Load(string path) => Load(path, typeof(Object));

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        // A missing path, or one whose asset is not of the asked type, gives null.
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (prefabs.TryGetValue(path, out GameObject prefab) && prefab != null && systemTypeInstance.IsInstanceOfType(prefab))
            {
                return prefab;
            }
            if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
            {
                return null;
            }
            foreach (string extension in textExtensions)
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + extension);
                if (File.Exists(file))
                {
                    return new TextAsset(File.ReadAllText(file), File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                }
            }
            return null;
        }
    }
}
