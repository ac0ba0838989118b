using System.Collections.Generic;
using TellaDor.TrainingManager;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>The training manager's part that lives for the whole run: the goals of the exercise chosen.</summary>
    public interface ITrainingManagerGlobalService : IGlobalService
    {
        List<TMGoal> GetObjectives();
    }
}
