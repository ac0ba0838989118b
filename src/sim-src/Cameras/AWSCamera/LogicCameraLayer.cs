using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>A layer of a logic camera: its cameras draw the given layers of the scene, cleared and rendered this way.</summary>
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
