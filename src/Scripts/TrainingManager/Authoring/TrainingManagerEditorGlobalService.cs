/*
 * Exposes the exercise being edited, along with one manager each for its assets, log-sim assets,
 * spawn points, triggers and pallets. Each read of Exercise compares the context's current
 * template with the cached one. When they differ, it rebuilds all five managers from the new
 * template's lists, so the managers follow the active exercise whenever they are read. The manager
 * properties go through Exercise, so they refresh on access and return null while no exercise is
 * loaded.
 */
using Zenject;

namespace TellaDor.Services.TrainingManager
{
    public class TrainingManagerEditorGlobalService : ITrainingManagerEditorGlobalService
    {
        [Inject] private IContextService context;

        private ExerciseTemplate exercise;
        private TrainingManagerEditorAssetsManager assets;
        private TrainingManagerEditorLogSimAssetsManager logSimAssets;
        private TrainingManagerEditorSpawnPointsManager spawnPoints;
        private TrainingManagerEditorTriggersManager triggers;
        private TrainingManagerEditorPalletsManager pallets;

        public ExerciseTemplate Exercise
        {
            get
            {
                // A template of another type makes this cast throw, since the context's value is
                // cast directly.
                var current = (ExerciseTemplate)context.CurrentExerciseConfiguration.ExerciseTemplate;
                if (current != exercise)
                {
                    exercise = current;
                    // When the template becomes null the cache is cleared, but the old managers
                    // remain in their fields; the properties hide them by checking Exercise.
                    if (exercise == null) return null;
                    assets = new TrainingManagerEditorAssetsManager(exercise.TrainingManagerExercise.Assets);
                    logSimAssets = new TrainingManagerEditorLogSimAssetsManager(exercise.TrainingManagerExercise.LogSimAssets);
                    spawnPoints = new TrainingManagerEditorSpawnPointsManager(exercise.TrainingManagerExercise.SpawnPoints);
                    triggers = new TrainingManagerEditorTriggersManager(exercise.TrainingManagerExercise.Triggers);
                    pallets = new TrainingManagerEditorPalletsManager(exercise.TrainingManagerExercise.Pallets);
                }
                return exercise;
            }
        }

        /// <summary>
        /// Each property reads Exercise first, so requesting a manager also triggers the rebuild
        /// after an exercise change.
        /// </summary>
        public TrainingManagerEditorAssetsManager TMAssetsManager => Exercise != null ? assets : null;
        public TrainingManagerEditorLogSimAssetsManager TMLogSimAssetsManager => Exercise != null ? logSimAssets : null;
        public TrainingManagerEditorSpawnPointsManager TMSpawnPointsManager => Exercise != null ? spawnPoints : null;
        public TrainingManagerEditorTriggersManager TMTriggersManager => Exercise != null ? triggers : null;
        public TrainingManagerEditorPalletsManager TMPalletsManager => Exercise != null ? pallets : null;

        public RouteCreatorManager TMRouteCreatorManager { get; set; }
    }
}
