/*
 * Gives editor tools one place to reach the exercise being edited and the managers for assets,
 * LogSim assets, spawn points, triggers and pallets. Only the route creator manager can be
 * replaced through this interface.
 */
namespace TellaDor.Services.TrainingManager
{
    public interface ITrainingManagerEditorGlobalService
    {
        ExerciseTemplate Exercise { get; }

        TrainingManagerEditorAssetsManager TMAssetsManager { get; }
        TrainingManagerEditorLogSimAssetsManager TMLogSimAssetsManager { get; }
        TrainingManagerEditorSpawnPointsManager TMSpawnPointsManager { get; }
        TrainingManagerEditorTriggersManager TMTriggersManager { get; }
        TrainingManagerEditorPalletsManager TMPalletsManager { get; }

        RouteCreatorManager TMRouteCreatorManager { get; set; }
    }
}
