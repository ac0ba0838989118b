/*
 * At start, copies a clone of the asset's per-layer distance array into the attached camera's
 * layerCullDistances. This happens only when overrideMode is Scriptable and the camera, asset and
 * array all exist; otherwise the camera keeps its own distances.
 */
using UnityEngine;

namespace Core.CullingSystem
{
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
