/*
 * Keeps the configuration as string key–value pairs read from an XML file and converts a value to
 * the requested type on each lookup. LoadConfigurationParams overwrites values by key at runtime.
 * Write stores settings objects by type, for GetSetting to return. The results,
 * simulator-parameter and configuration-parameter databases are each read from the data folder on
 * first access and then cached.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace TellaDor.Configuration
{
    public class ConfigurationFromFile : Configuration, IConfiguration, IConfigurationWritable
    {
        private const string LogTag = "[Configuration]";
        public const string FileName = "Configuration.xml";

        private readonly Dictionary<string, string> values;
        private readonly Dictionary<Type, object> settings = new Dictionary<Type, object>();
        private ResultDB resultsParametersDB;

        public ConfigurationFromFile() : this(Path.Combine(Application.dataPath, FileName))
        {
        }

        public ConfigurationFromFile(string path)
        {
            values = Read(path);
        }

        public static Dictionary<string, string> Read(string path)
        {
            var read = new Dictionary<string, string>();
            // A missing file yields an empty dictionary, so every later lookup fails instead of
            // the constructor throwing.
            if (!File.Exists(path))
            {
                Debug.LogError(LogTag + " The configuration file " + path + " does not exist");
                return read;
            }

            foreach (XElement parameter in XDocument.Load(path).Root.Elements("parameter"))
            {
                string key = (string)parameter.Attribute("key");
                // Parameters with no key or an empty key are skipped. A repeated key keeps the
                // last value, and a missing value attribute is stored as null.
                if (!string.IsNullOrEmpty(key))
                {
                    read[key] = (string)parameter.Attribute("value");
                }
            }

            Debug.Log(LogTag + " " + read.Count + " parameters read from " + path);
            return read;
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            value = default(T);
            // Checks for a null key first, because Dictionary.TryGetValue throws on null.
            if (key == null || !values.TryGetValue(key, out string text))
            {
                return false;
            }

            // A value that does not convert logs a warning and reports not found, so
            // Configuration's getters throw KeyNotFoundException for bad formats too.
            if (!TryConvert(text, typeof(T), out object converted))
            {
                Debug.LogWarning(LogTag + " The value [" + text + "] of " + key + " is not a " + typeof(T).Name);
                return false;
            }

            value = (T)converted;
            return true;
        }

        public string GetValue(string key)
        {
            if (key != null && values.TryGetValue(key, out string text))
            {
                return text;
            }

            // Unlike TryGetValue, a missing key here is logged as an error and returns null.
            Debug.LogError(LogTag + " The configuration has no key " + key);
            return null;
        }

        public ResultDB ResultsParametersDB
        {
            get { return resultsParametersDB ?? (resultsParametersDB = ResultDB.Read(Path.Combine(Application.dataPath, ResultDB.FileName))); }
        }

        public T GetSetting<T>()
        {
            if (settings.TryGetValue(typeof(T), out object setting))
            {
                return (T)setting;
            }

            // With nothing written for T, logs a warning and returns default, which is null for
            // reference types.
            Debug.LogWarning(LogTag + " No setting written for " + typeof(T));
            return default(T);
        }

        private ParamDB simParametersDB;

        public ParamDB OriginalSimParametersDB
        {
            // ParamDB.Read returns an empty database when SimParameters.xml is missing, and that
            // empty database is cached like any other.
            get { return simParametersDB ?? (simParametersDB = ParamDB.Read(Path.Combine(Application.dataPath, "SimParameters.xml"))); }
        }

        private ConfigurationParamDB configurationParametersDB;

        public ConfigurationParamDB ConfigurationParametersDB
        {
            get { return configurationParametersDB ?? (configurationParametersDB = ConfigurationParamDB.Read(Path.Combine(Application.dataPath, ConfigurationParamDB.FileName))); }
        }

        public void LoadConfigurationParams(Dictionary<string, Param> parameters)
        {
            foreach (KeyValuePair<string, Param> parameter in parameters)
            {
                // Adds new keys or overwrites existing ones, taking only the value string of each
                // Param.
                values[parameter.Key] = parameter.Value.value;
            }

            Debug.Log(LogTag + " " + parameters.Count + " parameters changed: " + string.Join(", ", parameters.Select(p => p.Key + " " + p.Value.value)));
        }

        public void Write(IConfigurationSettingsWritter writter, IConfigurationSettings configurationSettings)
        {
            foreach (KeyValuePair<Type, object> setting in configurationSettings.Settings)
            {
                // Keyed by type, so a later write of the same type replaces the earlier one. Types
                // absent from this write keep their earlier settings.
                settings[setting.Key] = setting.Value;
            }

            Debug.Log(LogTag + " " + writter.GetType().Name + " wrote " + string.Join(", ", configurationSettings.Settings.Keys.Select(type => type.Name)));
        }

        private static bool TryConvert(string text, Type type, out object converted)
        {
            converted = null;
            // String and object take the raw text unchanged, even when it is null.
            if (type == typeof(string) || type == typeof(object))
            {
                converted = text;
                return true;
            }

            // Past this point null cannot convert, so a parameter stored without a value succeeds
            // only as string or object.
            if (text == null)
            {
                return false;
            }

            if (type.IsArray)
            {
                Type elementType = type.GetElementType();
                // Splits on commas and drops empty items, then converts each trimmed item. For
                // int[], "1, 2,,3" gives {1, 2, 3}, and a single bad item fails the whole array.
                string[] items = text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                Array array = Array.CreateInstance(elementType, items.Length);
                for (int i = 0; i < items.Length; i++)
                {
                    if (!TryConvert(items[i].Trim(), elementType, out object item))
                    {
                        return false;
                    }
                    array.SetValue(item, i);
                }
                converted = array;
                return true;
            }

            if (type.IsEnum)
            {
                // Enum names match regardless of case; numeric text is accepted too.
                return Enum.TryParse(type, text.Trim(), true, out converted);
            }

            if (type == typeof(bool))
            {
                bool parsed;
                // Only "true" or "false" parse, in any case, so "1" or "yes" fail. converted is
                // assigned even on failure, but the false return makes callers ignore it.
                bool ok = bool.TryParse(text.Trim(), out parsed);
                converted = parsed;
                return ok;
            }

            try
            {
                // The invariant culture uses a dot as the decimal separator, so "1.5" reads as 1.5
                // on any machine locale.
                converted = Convert.ChangeType(text.Trim(), type, CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                return false;
            }
        }
    }
}
