/*
 * Gives a graphic vehicle, a transform and component lookup on that graphic vehicle.
 */
using UnityEngine;

namespace VehicleDynamics
{
    public interface IRemoteVehicleHelper
    {
        GameObject GraphicVehicle { get; }
        Transform Transform { get; }
        T GetComponentInGraphicVehicle<T>() where T : class;
    }
}
