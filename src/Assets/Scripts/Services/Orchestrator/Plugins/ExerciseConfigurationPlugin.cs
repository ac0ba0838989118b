/*
 * Reads the current exercise from the context service, both its configuration and its original
 * parameters, and exposes them to other plugins. Initialization fails unless there is a
 * configuration or a SCENARIO parameter, and unless the context service validates the parameters.
 * Dispose resets both to empty.
 */
using System.Collections.Generic;
using Zenject;

namespace TellaDor.Services.Orchestrator.Plugins
{
    public class ExerciseConfigurationPlugin : BaseOrchestratorPlugin, IExerciseConfigurationPlugin
    {
        private const string ScenarioParam = "SCENARIO";

        [Inject] private IContextService contextService;

        public Dictionary<string, string> ExerciseParams { get; private set; } = new Dictionary<string, string>();
        public IExerciseConfiguration ExerciseConfiguration { get; private set; }

        public override void Initialize(HUD.IHUDMessage progressMessage)
        {
            base.Initialize(progressMessage);

            // Null parameters become an empty dictionary, so readers never get null from
            // ExerciseParams.
            ExerciseParams = contextService.OriginalExerciseParameteres ?? new Dictionary<string, string>();
            ExerciseConfiguration = contextService.CurrentExerciseConfiguration;

            // Either one is enough: a configuration alone, or parameters that include SCENARIO.
            if (ExerciseConfiguration == null && !ExerciseParams.ContainsKey(ScenarioParam))
            {
                Failed((int)TellaDorOrchestratorErrorCodes.ErrorInExerciseConfiguration,
                    "There is no exercise to load: no exercise configuration and no " + ScenarioParam + " parameter");
                return;
            }

            // Validation runs even when a configuration is present, so bad parameters fail the
            // load either way.
            if (!contextService.ValidateParameters(ExerciseParams))
            {
                Failed((int)TellaDorOrchestratorErrorCodes.ErrorInExerciseConfiguration,
                    "The exercise's parameters are not in the parameters' database");
                return;
            }

            // Shows the title when there is a configuration; otherwise it shows the number of
            // parameters, for example 'Exercise parameters: 3'.
            PrintProgress(ExerciseConfiguration != null ? "Exercise: " + ExerciseConfiguration.Title : "Exercise parameters: " + ExerciseParams.Count);
            Initialized();
        }

        public override void Dispose()
        {
            ExerciseConfiguration = null;
            ExerciseParams = new Dictionary<string, string>();
            Disposed();
        }
    }
}
