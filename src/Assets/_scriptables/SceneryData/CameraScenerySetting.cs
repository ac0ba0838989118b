/*
 * Camera scenery data: two cull-distance assets for normal and low visibility, near and far clip
 * values, and a list of culling distances.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
	[System.Serializable]
	[CreateAssetMenu (fileName = "CameraScenerySetting.asset", menuName = "ScenerySetting/Camera Setting", order = 2000)]
	public class CameraScenerySetting : ScenerySetting
    {
        public LogicCameraLayerCullDistanceScriptable CullDistances;
        public LogicCameraLayerCullDistanceScriptable LowVisibilityCullDistances;

        [Space]
        [Range(0, 200)]
        public float Near = 0.2f;
        [Range(0, 10000)]
        public float Far = 1800f;
        public float LowVisibilityFar = 800;
        
        [Space]
        public List<CullingDistance> DistancesToUse = new List<CullingDistance>();
    }
}
