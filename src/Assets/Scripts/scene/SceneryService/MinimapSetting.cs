/*
 * Scenery setting that adds only a layer mask for the minimap.
 */
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    [System.Serializable]
    public class MinimapSetting : ScenerySetting
    {
        public LayerMask MinimapLayers;
    }
}
