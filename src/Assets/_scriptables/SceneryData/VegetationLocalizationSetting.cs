/*
 * Asset holding a single vegetation type, one of VegetationSetting's TVegetation values.
 */
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    [CreateAssetMenu(fileName = "VegetationLocalizationSetting.asset", menuName = "Localization/Vegetation Setting", order = 2000)]
    public class VegetationLocalizationSetting : ScriptableObject
    {
        public VegetationSetting.TVegetation VegetationType;
    }
}
