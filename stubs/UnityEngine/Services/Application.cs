// Stand-in for the Unity engine's Application (and its SystemLanguage enum): a running player, not the
// editor; the save folder and the system language can be set by the host.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage
    {
        ChineseSimplified,
        ChineseTraditional,
        English,
        Unknown
    }

    public static class Application
    {
        static string dataPath;
        static SystemLanguage? language;

        public static bool isEditor => false;
        public static bool isPlaying => true;

        // Default: a folder "persistent" beside the program, created when first asked for.
        public static string persistentDataPath
        {
            get
            {
                string path = dataPath ?? Path.Combine(AppContext.BaseDirectory, "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
            set => dataPath = value;
        }

        // Default: from the machine's UI culture (Chinese scripts and regions, English, else Unknown).
        public static SystemLanguage systemLanguage
        {
            get => language ?? FromCulture(CultureInfo.CurrentUICulture);
            set => language = value;
        }

        static SystemLanguage FromCulture(CultureInfo culture)
        {
            string name = culture.Name;
            if (name.StartsWith("zh", StringComparison.OrdinalIgnoreCase))
            {
                bool traditional = name.Contains("Hant") || name.EndsWith("TW") || name.EndsWith("HK") || name.EndsWith("MO");
                return traditional ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
            }
            if (name == "" || name.StartsWith("en", StringComparison.OrdinalIgnoreCase))
            {
                return SystemLanguage.English;
            }
            return SystemLanguage.Unknown;
        }

        // No browser here: the address is logged.
        public static void OpenURL(string url)
        {
            Debug.Log("[OpenURL] " + url);
        }

        // Sends OnApplicationQuit to every live script, then writes PlayerPrefs as the engine does on quit.
        public static void Quit()
        {
            EngineLoop.Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }
    }
}
