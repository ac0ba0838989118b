/*
 * Creatable scenery-setting asset for spawn points; it adds nothing to ScenerySetting.
 */
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    [System.Serializable]
    [CreateAssetMenu(fileName = "SpawnPointSetting.asset", menuName = "ScenerySetting/SpawnPoint Setting", order = 2000)]
    public class SpawnPointSetting : ScenerySetting
    {
    }
}
