/*
 * Merges a placed spawn point into the saved list by name and position, with the angle set by the
 * shared step, then sets size and enabled state and returns the matched or newly assigned id.
 */
using System.Collections.Generic;
using TrainingManager;
using UnityEngine;

namespace TellaDor.Services.TrainingManager
{
    public class TrainingManagerEditorSpawnPointsManager : TrainingManagerEditorItemsManager<TMSpawnPoint>
    {
        public TrainingManagerEditorSpawnPointsManager(List<TMSpawnPoint> spawnPoints) : base(spawnPoints) { }

        public int AddOrModify(string name, Vector3 position, Vector3 angle, Vector3 size, bool enabled)
        {
            TMSpawnPoint spawnPoint = AddOrModify(name, position, angle);
            spawnPoint.Size = size;
            spawnPoint.Enabled = enabled;
            return spawnPoint.Id;
        }
    }
}
