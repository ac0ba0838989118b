/*
 * User vehicle that adds nothing to the base vehicle's behaviour.
 */
using UnityEngine;

namespace TellaDor.Vehicles
{
    public class UserVehicleMotorcycle : BaseUserVehicle
    {
    }
}
