using System;
using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The layer that a vehicle's colliders are put on (its name, as the tag manager lists it): the vehicle's own
    /// queries (its size) take the colliders of that layer through its mask.
    /// </summary>
    [Serializable]
    public class LayerChanger
    {
        public string layerName = "Vehicle";

        public LayerMask LayerMask => LayerMask.GetMask(layerName);

        /// <summary>Puts the object and everything under it on the layer.</summary>
        public void Apply(GameObject root)
        {
            int layer = LayerMask.NameToLayer(layerName);
            foreach (var t in root.GetComponentsInChildren<Transform>(true))
                t.gameObject.layer = layer;
        }
    }
}
