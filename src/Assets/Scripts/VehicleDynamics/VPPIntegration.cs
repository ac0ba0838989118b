/*
 * On Awake, applies layerChanger to this game object, which must carry a VehicleBase.
 */
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;

[RequireComponent(typeof(VehicleBase))]
public class VPPIntegration : MonoBehaviour
{
    public LayerChanger layerChanger = new LayerChanger();

    private void Awake()
    {
        layerChanger.Apply(gameObject);
    }
}
