/*
 * Holds the handlebar transform and a maximum angle that defaults to 45.
 */
using VehicleDynamics;
using UnityEngine;

[DisallowMultipleComponent]
public class HandlebarDescriptor : BaseVehicleDescriptor
{
    public Transform handlebar;
    public float maxAngle = 45;

    private IVehicleService vehicleService;
    private IVehicleInput vehicleInput;
}
