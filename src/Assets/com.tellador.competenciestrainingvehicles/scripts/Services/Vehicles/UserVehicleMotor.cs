/*
 * User vehicle that requires a Vehicle component on the same object.
 */
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Vehicles
{
    [RequireComponent(typeof(Vehicle))]
    public class UserVehicleMotor : BaseUserVehicle
    {
    }
}
