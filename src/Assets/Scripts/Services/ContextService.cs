/*
 * Holds the state of the current exercise that other services share: the student, the instructor,
 * the configuration, the results, the infractions, the points and the values keyed by BabelSignal.
 * It also keeps a store of loose variables by name. ValidateParameters keeps two copies of the
 * incoming parameters and checks the practice-category ones against the configured parameter
 * database. GetVariableValue reads back what SetVariableValue stored and converts a stored string
 * when the requested type differs. The injected configuration must be in place before
 * ValidateParameters runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using TellaDor.Configuration;
using TellaDor.Services.Infraction;
using UnityEngine;
using Zenject;

namespace TellaDor.Services
{
    public class ContextService : IContextService
    {
        private const string LogTag = "[ContextService]";
        private const string PracticeCategory = "PracticeCategory";

        /// <summary>
        /// Values of any type by name. SetVariableValue overwrites the value on a duplicate name,
        /// and GetVariableValue logs and returns default(T) when the name is absent.
        /// </summary>
        private readonly Dictionary<string, object> variables = new Dictionary<string, object>();

        public Dictionary<string, string> OriginalExerciseParameteres { get; private set; } = new Dictionary<string, string>();
        public Dictionary<string, string> ModifiedExerciseParameteres { get; private set; } = new Dictionary<string, string>();
        public IExerciseConfiguration CurrentExerciseConfiguration { get; set; }
        public IStudent CurrentStudent { get; set; } = new BaseStudent();
        public IStudent CurrentInstructor { get; set; } = new BaseStudent();
        public ExerciseResults CurrentExerciseStatistics { get; set; }
        public InfractionData[] ExerciseInfractions { get; set; }
        public ExercisePoints ExercisePoints { get; set; }
        public Dictionary<BabelSignal, object> VariablesToBabel { get; } = new Dictionary<BabelSignal, object>();

        [Inject] private IConfiguration configuration;

        // The practice's parameters (scenery, spawn point, session time) take a value of the parameters' database; the
        // ambient's have their neutral values (NONE, 0.00) and the machine is the vehicle database's
        public bool ValidateParameters(Dictionary<string, string> parameters)
        {
            // Both copies are fresh dictionaries, so later edits to the caller's dictionary or to
            // one copy don't reach the other. They are replaced even when validation then fails.
            OriginalExerciseParameteres = new Dictionary<string, string>(parameters);
            ModifiedExerciseParameteres = new Dictionary<string, string>(parameters);
            bool valid = true;
            foreach (KeyValuePair<string, string> parameter in parameters)
            {
                // Array.Find gives null when no database key matches. An unknown key, or a key
                // outside the practice category, is not checked and counts as valid.
                ExerciseParam param = Array.Find(configuration.OriginalSimParametersDB.Parameters, p => p.key == parameter.Key);
                if (param != null && param.Category == PracticeCategory && param.GetValue(parameter.Value) == null)
                {
                    Debug.LogError(LogTag + " " + parameter.Key + " " + parameter.Value + " is not a value of the parameters' database");
                    // The loop goes on after a failure, so every bad value is logged rather than
                    // just the first.
                    valid = false;
                }
            }

            return valid;
        }

        public T GetVariableValue<T>(string name)
        {
            if (!variables.TryGetValue(name, out object value))
            {
                Debug.LogWarning(LogTag + " The variable " + name + " is not set");
                return default(T);
            }

            // A value already of type T, or of a type derived from it, comes back unchanged.
            if (value is T typed)
            {
                return typed;
            }

            if (value is string text)
            {
                try
                {
                    // Invariant culture makes "0.5" parse to 0.5f whatever the machine's locale.
                    // Conversion exceptions of any type other than these three propagate to the
                    // caller.
                    return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
                {
                }
            }

            // Reached when the value is neither a T nor a string, or when the string failed to
            // convert. For example, "abc" read as int logs this warning and returns 0.
            Debug.LogWarning(LogTag + " The variable " + name + " is not a " + typeof(T).Name);
            return default(T);
        }

        public void SetVariableValue(string name, object value)
        {
            variables[name] = value;
        }
    }
}
