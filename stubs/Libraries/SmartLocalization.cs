// Stand-in for the Smart Localization library's LanguageManager: one file of KEY=value lines per
// language code, in the Localization folder that src/ ships beside the program.
using System;
using System.Collections.Generic;
using System.IO;

namespace SmartLocalization
{
    public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

    public class LanguageManager
    {
        static LanguageManager instance;
        Dictionary<string, string> values = new Dictionary<string, string>();

        public event ChangeLanguageEventHandler OnChangeLanguage;

        public static LanguageManager Instance { get { return instance ?? (instance = new LanguageManager()); } }
        public static bool HasInstance { get { return instance != null; } }

        /// <summary>Loads that language's file and tells every listener; an unknown code leaves the language as it was.</summary>
        public void ChangeLanguage(string languageCode)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Localization", languageCode + ".txt");
            if (!File.Exists(file)) return;
            values = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(file))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
            }
            OnChangeLanguage?.Invoke(this);
        }

        /// <summary>The current language's text for the key; string.Empty when it has none.</summary>
        public string GetTextValue(string key)
        {
            return values.TryGetValue(key, out string value) ? value : string.Empty;
        }
    }
}
