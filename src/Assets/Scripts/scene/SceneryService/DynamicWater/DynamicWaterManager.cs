using TellaDor.Configuration;
using UnityEngine;

namespace TellaDor.Services.SceneryService.DynamicWater
{
    /// <summary>The scenery's water: the water shaders draw the lake only when the scenery's basic setting has one.</summary>
    public class DynamicWaterManager
    {
        public const string SceneryHasLakeProperty = "_SceneryHasLake";

        public DynamicWaterManager(IConfigurationSettings configurationSettings)
        {
            bool hasLake = configurationSettings.Settings.TryGetValue(typeof(BasicScenerySetting), out object setting) &&
                           ((BasicScenerySetting)setting).SceneryHasLake;
            Shader.SetGlobalFloat(SceneryHasLakeProperty, hasLake ? 1f : 0f);
        }
    }
}
