using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// What the program adds to a Vehicle Physics Pro vehicle: on its physics piece (beside its VehicleBase) it puts the
    /// vehicle's colliders on the vehicle's layer, whose mask the vehicle's dynamics take its size from.
    /// </summary>
    [RequireComponent(typeof(VehicleBase))]
    public class VPPIntegration : MonoBehaviour
    {
        public LayerChanger layerChanger = new LayerChanger();

        private void Awake()
        {
            layerChanger.Apply(gameObject);
        }
    }
}
