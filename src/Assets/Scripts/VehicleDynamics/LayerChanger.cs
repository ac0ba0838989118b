/*
 * Puts every object under a root, inactive children included, onto one named layer, and gives the
 * matching layer mask.
 */
using System;
using UnityEngine;

namespace VehicleDynamics
{
    [Serializable]
    public class LayerChanger
    {
        public string layerName = "Vehicle";

        public LayerMask LayerMask => LayerMask.GetMask(layerName);

        public void Apply(GameObject root)
        {
            int layer = LayerMask.NameToLayer(layerName);
            foreach (var t in root.GetComponentsInChildren<Transform>(true))
                t.gameObject.layer = layer;
        }
    }
}
