using TellaDor.Configuration;
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    /// <summary>
    /// A setting of the scenery (basic, environment, sky, traffic, vegetation...): an asset that ScenesDataSetting holds
    /// for each scenery and that the scenery service writes in the configuration.
    /// </summary>
    public abstract class ScenerySetting : ScriptableObject, ISettings
    {
    }
}
