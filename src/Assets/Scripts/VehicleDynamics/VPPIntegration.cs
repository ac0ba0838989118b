using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;

/// <summary>
/// What the program adds to a Vehicle Physics Pro vehicle: on its physics piece (beside its VehicleBase) it puts the
/// vehicle's colliders on the vehicle's layer, whose mask the vehicle's dynamics take its size from. In the global
/// namespace, where the vehicles' assemblies and the network's physics manager find it.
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
