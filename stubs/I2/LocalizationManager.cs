// Stand-in for the I2 Localization library's LocalizationManager: the current language and term lookups,
// read from the table the project ships as Resources/I2Languages.csv (header: Key,<language>,...; one term a row).
using System.Collections.Generic;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        static List<string> languages;
        static Dictionary<string, string[]> terms;
        static string currentLanguage;

        public static string CurrentLanguage
        {
            get
            {
                Load();
                if (currentLanguage == null && languages.Count > 0)
                {
                    currentLanguage = languages[0];
                }
                return currentLanguage;
            }
            // This stub only stores the name, unchecked; I2 Localization's setter also matches it
            // to a supported language and relocalizes what is shown.
            set { currentLanguage = value; }
        }

        public static bool HasLanguage(string name, bool AllowDiscartingRegion = true, bool Initialize = true)
        {
            return LanguageIndex(name, AllowDiscartingRegion) >= 0;
        }

        // An unknown term, or a term with no text for the current language, gives null.
        public static string GetTermTranslation(string Term, bool FixForRTL, int maxLineLengthForRTL)
        {
            // FixForRTL and maxLineLengthForRTL are ignored here; I2 Localization reshapes
            // right-to-left text when FixForRTL is true.
            int index = LanguageIndex(CurrentLanguage, true);
            if (Term == null || index < 0 || !terms.TryGetValue(Term, out string[] row) || index >= row.Length)
            {
                return null;
            }
            return row[index].Length > 0 ? row[index] : null;
        }

        // Index of the language's column (0 = first language); with allowDiscardingRegion,
        // "Chinese" also matches "Chinese (Simplified)".
        static int LanguageIndex(string name, bool allowDiscardingRegion)
        {
            Load();
            if (name == null)
            {
                return -1;
            }
            int index = languages.IndexOf(name);
            if (index < 0 && allowDiscardingRegion)
            {
                index = languages.FindIndex(l => WithoutRegion(l) == WithoutRegion(name));
            }
            return index;
        }

        static string WithoutRegion(string language)
        {
            int paren = language.IndexOf('(');
            return (paren < 0 ? language : language.Substring(0, paren)).Trim();
        }

        static void Load()
        {
            if (languages != null)
            {
                return;
            }
            languages = new List<string>();
            terms = new Dictionary<string, string[]>();
            UnityEngine.TextAsset table = UnityEngine.Resources.Load<UnityEngine.TextAsset>("I2Languages");
            if (table == null)
            {
                UnityEngine.Debug.LogError("I2Languages table not found in Resources");
                return;
            }
            string[] lines = table.text.TrimStart('\uFEFF').Replace("\r", "").Split('\n');
            languages.AddRange(lines[0].Split(','));
            languages.RemoveAt(0);
            for (int i = 1; i < lines.Length; i++)
            {
                string[] cells = lines[i].Split(',');
                if (cells[0].Length > 0)
                {
                    terms[cells[0]] = cells[1..];
                }
            }
        }
    }
}
