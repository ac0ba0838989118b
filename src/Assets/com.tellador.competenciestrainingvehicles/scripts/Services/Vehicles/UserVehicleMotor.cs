using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Vehicles
{
    /// <summary>The user vehicle of a motor vehicle: the one in front, which may tow trailers.</summary>
    [RequireComponent(typeof(Vehicle))]
    public class UserVehicleMotor : BaseUserVehicle
    {
    }
}
