/*
 * Loads exercise parameters from an XML file into an array and looks them up by key. Read walks
 * each param element, builds an ExerciseParam with its values, and appends it through
 * AddParameter. GetParamByID logs an error when a key is missing. GetClonedParamByID copies a
 * found parameter so callers can change the copy without changing the database.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using UnityEngine;

namespace TellaDor
{
    public class ParamDB
    {
        /// <summary>
        /// Starts empty rather than null, so lookups on a database whose file was missing return
        /// null instead of throwing.
        /// </summary>
        public ExerciseParam[] Parameters { get; set; } = new ExerciseParam[0];

        public ExerciseParam GetParamByID(string id)
        {
            // Array.Find returns the first match, so when keys are duplicated the later entries
            // are never found.
            ExerciseParam param = System.Array.Find(Parameters, p => p.key == id);
            if (param == null)
            {
                Debug.LogError("ParamDB No parameter " + id);
            }

            return param;
        }

        public ExerciseParam GetClonedParamByID(string id)
        {
            ExerciseParam param = GetParamByID(id);
            // Each value is copied through CopyExerciseParamValue into a new array. The string
            // members are assigned as they stand.
            return param == null ? null : new ExerciseParam
            {
                key = param.key, value = param.value, Title = param.Title, Category = param.Category,
                Values = System.Array.ConvertAll(param.Values, v => new ExerciseParamValue().CopyExerciseParamValue(v))
            };
        }

        public void AddParameter(ExerciseParam param)
        {
            // Builds a new array with the parameter at its end and replaces the property with it.
            // A caller that still holds the old array does not see the addition.
            var parameters = new List<ExerciseParam>(Parameters) { param };
            Parameters = parameters.ToArray();
        }

        public static ParamDB Read(string path)
        {
            var db = new ParamDB();
            if (!File.Exists(path))
            {
                Debug.LogError("ParamDB The parameters file " + path + " does not exist");
                return db;
            }

            foreach (XElement element in XDocument.Load(path).Root.Elements("param"))
            {
                // A missing Category becomes an empty string, while a missing key or Title stays
                // null.
                var param = new ExerciseParam { key = (string)element.Attribute("key"), Title = (string)element.Attribute("Title"), Category = (string)element.Attribute("Category") ?? string.Empty };
                var values = new List<ExerciseParamValue>();
                foreach (XElement value in element.Elements("value"))
                {
                    // Missing flag attributes default to the string "0". A missing ShowValueAs
                    // falls back to the value attribute, so such a value is shown as its raw
                    // value.
                    values.Add(new ExerciseParamValue
                    {
                        ID = (string)value.Attribute("id"),
                        Value = (string)value.Attribute("value"),
                        DebugEnvironment = (string)value.Attribute("DebugEnvironment"),
                        HasTraffic = (string)value.Attribute("HasTraffic") ?? "0",
                        HasLoadableDumpers = (string)value.Attribute("HasLoadableDumpers") ?? "0",
                        Reference = (string)value.Attribute("Reference"),
                        Title = (string)value.Attribute("Title"),
                        ShowValueAs = (string)value.Attribute("ShowValueAs") ?? (string)value.Attribute("value"),
                        Icon = (string)value.Attribute("Icon"),
                        HasIntensity = (string)value.Attribute("HasIntensity") ?? "0",
                        AllowsChains = (string)value.Attribute("AllowsChains") ?? "0"
                    });
                }
                param.Values = values.ToArray();
                db.AddParameter(param);
            }

            return db;
        }
    }
}
