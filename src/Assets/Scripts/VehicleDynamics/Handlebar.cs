/*
 * Sends a steering value, clamped to -1..1, to the vehicle's input channel; values set before
 * SetVehiclePhysics are dropped.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class Handlebar : MonoBehaviour, IHandlebarController, IVehiclePhysicsReliant
    {
        private VehicleBase vehicle;

        public float SteerInput
        {
            set
            {
                if (vehicle != null)
                    vehicle.data.Set(Channel.Input, InputData.Steer, Utils.Float2ODBII(Mathf.Clamp(value, -1f, 1f)));
            }
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            vehicle = vehiclebase;
        }
    }
}
