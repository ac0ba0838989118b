using System.Collections.Generic;
using TellaDor.Services.Infraction;

namespace TellaDor.Services
{
    /// <summary>
    /// What the session shares between its steps: named variables, the exercise chosen to run and its parameters as it
    /// started (original) and as they are changed while it runs (modified).
    /// </summary>
    public interface IContextService
    {
        Dictionary<string, string> OriginalExerciseParameteres { get; }
        Dictionary<string, string> ModifiedExerciseParameteres { get; }
        IExerciseConfiguration CurrentExerciseConfiguration { get; set; }

        /// <summary>The trainee of the session (a guest with no name until the login identifies one).</summary>
        IStudent CurrentStudent { get; set; }

        /// <summary>The statistics of the exercise that runs (fuel, speeds, times...), for its results.</summary>
        ExerciseResults CurrentExerciseStatistics { get; }

        /// <summary>The infractions that the exercise scores, by code, with their points; null in free practice.</summary>
        InfractionData[] ExerciseInfractions { get; set; }

        /// <summary>The security and efficiency points that the exercise starts with; null when it scores none.</summary>
        ExercisePoints ExercisePoints { get; set; }

        /// <summary>The values the session writes on the Babel board's signals when the simulation loads (a string, bool or number each).</summary>
        Dictionary<BabelSignal, object> VariablesToBabel { get; }

        /// <summary>The parameters chosen for the exercise become its original and its modified parameters.</summary>
        void ValidateParameters(Dictionary<string, string> parameters);

        /// <summary>The variable's value as a T; default when it is not set or is not a T.</summary>
        T GetVariableValue<T>(string name);
        void SetVariableValue(string name, object value);
    }
}
