using TrainingManager;

namespace TellaDor.Services.TrainingManager
{
    /// <summary>A spawn point of the exercise in the training manager's editor.</summary>
    public class SpawnPointController : ItemController
    {
        public void Restore(TMSpawnPoint item) => base.Restore(item);
    }
}
