/*
 * Contract for the shared exercise state and the named variable store. Through it,
 * CurrentExerciseStatistics and both parameter dictionaries can only be read, and the dictionaries
 * change only when ValidateParameters replaces them. GetVariableValue returns default(T) for a
 * missing or unconvertible variable.
 */
using System.Collections.Generic;
using TellaDor.Services.Infraction;

namespace TellaDor.Services
{
    public interface IContextService
    {
        Dictionary<string, string> OriginalExerciseParameteres { get; }
        Dictionary<string, string> ModifiedExerciseParameteres { get; }
        IExerciseConfiguration CurrentExerciseConfiguration { get; set; }

        IStudent CurrentStudent { get; set; }

        IStudent CurrentInstructor { get; set; }

        ExerciseResults CurrentExerciseStatistics { get; }

        InfractionData[] ExerciseInfractions { get; set; }

        ExercisePoints ExercisePoints { get; set; }

        Dictionary<BabelSignal, object> VariablesToBabel { get; }

        bool ValidateParameters(Dictionary<string, string> parameters);

        T GetVariableValue<T>(string name);
        void SetVariableValue(string name, object value);
    }
}
