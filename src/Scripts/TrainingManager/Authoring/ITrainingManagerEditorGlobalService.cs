namespace TellaDor.Services.TrainingManager
{
    /// <summary>The training manager's editor: the exercise that it edits and the keepers of its items.</summary>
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
