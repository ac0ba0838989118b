using System.Collections.Generic;
using TellaDor.TrainingManager;

namespace TellaDor.Services.TrainingManager
{
    // The session's training-manager goals, which the results consolidate; no file of the program gives one.
    public class TrainingManagerGlobalService : ITrainingManagerGlobalService
    {
        private readonly List<TMGoal> objectives = new List<TMGoal>();

        public event ServiceReady OnServiceReady;
        public event ServiceInitializationFailed OnServiceFailed;

        public string ServiceName => GetType().ToString();
        public bool IsServiceReady { get; private set; }

        public void GlobalInitialization()
        {
            IsServiceReady = true;
            OnServiceReady?.Invoke(this);
        }

        public List<TMGoal> GetObjectives() => objectives;
    }
}
