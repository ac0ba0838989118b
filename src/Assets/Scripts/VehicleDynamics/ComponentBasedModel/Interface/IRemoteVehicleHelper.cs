using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>The machine of the other station of the exercise, as this station sees it: its graphic vehicle.</summary>
    public interface IRemoteVehicleHelper
    {
        GameObject GraphicVehicle { get; }
        Transform Transform { get; }
        T GetComponentInGraphicVehicle<T>() where T : class;
    }
}
