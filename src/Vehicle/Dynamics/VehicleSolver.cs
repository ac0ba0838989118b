/*
 * Passes the vehicle physics object to the Vehicle wrapper every time the vehicle is enabled.
 * Reset fills the wrapper reference from the parent hierarchy.
 */
using UnityEngine;
using VehicleDynamics;
using VehiclePhysics;


[RequireComponent(typeof(VehicleBase))]
public class VehicleSolver : VehicleBehaviour
{
    public Vehicle vehicleWrapper;

    public override void OnEnableVehicle()
    {
        base.OnEnableVehicle();
        vehicleWrapper.SetVehiclePhysics(vehicle);
    }

    void Reset()
    {
        vehicleWrapper = GetComponentInParent<Vehicle>();
    }
}
