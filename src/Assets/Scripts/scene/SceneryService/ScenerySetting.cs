/*
 * Abstract asset base for scenery settings, which also count as configuration settings.
 */
using TellaDor.Configuration;
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    public abstract class ScenerySetting : ScriptableObject, ISettings
    {
    }
}
