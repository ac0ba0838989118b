/*
 * Loads one language's key-to-text table from Localization_<language>.xml in the application data
 * folder and answers lookups from it, falling back to the key itself. The constructor takes the
 * language from Configuration_Country, or EN when that value is missing. It then sets itself as
 * Localization.Service, so the static Localization.Get uses this table.
 */
using System.Collections.Generic;
using System.IO;
using TellaDor.Configuration;
using UnityEngine;

namespace TellaDor.Services
{
    public class LocalizationService : ILocalizationService
    {
        private const string LogTag = "LocalizationService";

        private string _language;
        private Dictionary<string, string> _texts = new Dictionary<string, string>();

        public LocalizationService(IConfiguration configuration)
        {
            SetCurrentLanguage(configuration.TryGetValue("Configuration_Country", out string country) ? country : "EN");
            Localization.Service = this;
        }

        public void SetCurrentLanguage(string language)
        {
            _language = language;
            string path = Path.Combine(Application.dataPath, "Localization_" + language + ".xml");
            // A missing file leaves an empty table, so every Get returns its own key instead of
            // failing.
            _texts = File.Exists(path) ? ConfigurationFromFile.Read(path) : new Dictionary<string, string>();
        }

        public string Get(string key)
        {
            // A null key or a key not in the table comes back unchanged.
            return key != null && _texts.TryGetValue(key, out string text) ? text : key;
        }

        public T GetSetting<T>()
        {
            // Settings are Resources assets at Localization/<language>/<type name>; when none is
            // found, or it is of another type, a warning is logged and default(T) is returned.
            Object setting = Resources.Load("Localization/" + _language + "/" + typeof(T).Name, typeof(T));
            if (setting is T found)
            {
                return found;
            }

            Debug.LogWarning($"{LogTag} No {typeof(T).Name} for the language {_language}");
            return default(T);
        }
    }
}
