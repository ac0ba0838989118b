/*
 * Loads configuration parameters from an XML file into a list and finds them by key. Read builds a
 * new database from the root's "param" elements. Each element becomes a ConfigurationParam, and
 * its "value" children become ExerciseParamValue entries. If the file is missing, Read logs an
 * error and returns an empty database instead of throwing, so every later GetParamByID call on it
 * throws KeyNotFoundException.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace TellaDor.Configuration
{
    public class ConfigurationParamDB
    {
        public const string FileName = "ConfigurationParameters.xml";

        public List<ConfigurationParam> Parameters { get; } = new List<ConfigurationParam>();

        public ConfigurationParam GetParamByID(string id)
        {
            // Find returns the first match, so when a key appears twice the earlier element in the
            // file wins.
            ConfigurationParam param = Parameters.Find(p => p.key == id);
            if (param == null)
            {
                throw new KeyNotFoundException("No configuration parameter " + id);
            }

            return param;
        }

        public static ConfigurationParamDB Read(string path)
        {
            var db = new ConfigurationParamDB();
            if (!File.Exists(path))
            {
                Debug.LogError("ConfigurationParamDB The parameters file " + path + " does not exist");
                return db;
            }

            foreach (XElement element in XDocument.Load(path).Root.Elements("param"))
            {
                // Fallbacks for absent attributes: Argument takes the key and ButtonAction takes
                // "0". Each value's ID is its parent's key, and ShowValueAs takes the value's own
                // "value" attribute.
                db.Parameters.Add(new ConfigurationParam
                {
                    key = (string)element.Attribute("key"),
                    Title = (string)element.Attribute("Title"),
                    Argument = (string)element.Attribute("Argument") ?? (string)element.Attribute("key"),
                    ButtonAction = (string)element.Attribute("ButtonAction") ?? "0",
                    Values = element.Elements("value").Select(value => new ExerciseParamValue
                    {
                        ID = (string)element.Attribute("key"),
                        Value = (string)value.Attribute("value"),
                        Title = (string)value.Attribute("Title"),
                        ShowValueAs = (string)value.Attribute("ShowValueAs") ?? (string)value.Attribute("value")
                    }).ToArray()
                });
            }

            return db;
        }
    }
}
