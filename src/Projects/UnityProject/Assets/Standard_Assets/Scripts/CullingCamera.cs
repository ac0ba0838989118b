using UnityEngine;

namespace Core.CullingSystem
{
    /// <summary>
    /// The culling of a logic camera's camera: with the Scriptable override, the camera culls each layer past the
    /// distance that its culling distances give, which it sets on its Camera when it starts.
    /// </summary>
    public class CullingCamera : MonoBehaviour
    {
        public enum OverrideDistance
        {
            None,
            Scriptable
        }

        public CullingDistance cullingDistanceScriptable;
        public OverrideDistance overrideMode;

        private void Start()
        {
            var cam = GetComponent<Camera>();
            if (cam != null && overrideMode == OverrideDistance.Scriptable && cullingDistanceScriptable != null && cullingDistanceScriptable.cullDistances != null)
            {
                cam.layerCullDistances = (float[])cullingDistanceScriptable.cullDistances.Clone();
            }
        }
    }
}
