/*
 * On construction, sets a global shader float to 1 when the basic scenery setting says the scenery
 * has a lake. Otherwise it sets 0, including when no such setting is configured.
 */
using TellaDor.Configuration;
using UnityEngine;

namespace TellaDor.Services.SceneryService.DynamicWater
{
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
