/*
 * Restores a spawn point's editor controller from its saved item, taking over its id.
 */
using TrainingManager;

namespace TellaDor.Services.TrainingManager
{
    public class SpawnPointController : ItemController
    {
        public void Restore(TMSpawnPoint item) => base.Restore(item);
    }
}
