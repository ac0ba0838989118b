using UnityEngine;

namespace TellaDor.Vehicles
{
    /// <summary>The user vehicle of a motorcycle (the Vehicle Physics Pro two-wheeler).</summary>
    public class UserVehicleMotorcycle : BaseUserVehicle
    {
    }
}
