using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    /// <summary>The vegetation of the country that the language stands for.</summary>
    [CreateAssetMenu(fileName = "VegetationLocalizationSetting.asset", menuName = "Localization/Vegetation Setting", order = 2000)]
    public class VegetationLocalizationSetting : ScriptableObject
    {
        public VegetationSetting.TVegetation VegetationType;
    }
}
