/*
 * An asset describing one camera layer: its id and layer type, the Unity layers it renders, its
 * clear flags, its rendering path and whether it has a flare layer.
 */
using UnityEngine;

namespace TellaDor.Services
{
    [CreateAssetMenu(fileName = "LogicCameraLayer.asset", menuName = "Camera/Logic Camera Layer")]
    public class LogicCameraLayer : ScriptableObject
    {
        public string Id;
        public LOGIC_CAMERA_LAYER_TYPE LayerType;
        public LayerMask LayersToRender;
        public CameraClearFlags ClearFlags = CameraClearFlags.Skybox;
        public RenderingPath RenderingPath = RenderingPath.UsePlayerSettings;
        public bool FlareLayer;
    }
}
