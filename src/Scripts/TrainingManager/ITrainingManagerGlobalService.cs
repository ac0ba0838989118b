/*
 * Global-service contract that adds access to the session's list of training-manager goals.
 */
using System.Collections.Generic;
using TellaDor.TrainingManager;

namespace TellaDor.Services.TrainingManager
{
    public interface ITrainingManagerGlobalService : IGlobalService
    {
        List<TMGoal> GetObjectives();
    }
}
