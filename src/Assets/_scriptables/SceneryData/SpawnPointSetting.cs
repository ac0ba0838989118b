using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    /// <summary>The scenery's spawn points' setting, as the scenery's data holds it.</summary>
    [System.Serializable]
    [CreateAssetMenu(fileName = "SpawnPointSetting.asset", menuName = "ScenerySetting/SpawnPoint Setting", order = 2000)]
    public class SpawnPointSetting : ScenerySetting
    {
    }
}
