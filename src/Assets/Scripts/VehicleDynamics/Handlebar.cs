using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    /// <summary>
    /// The handlebar of a two-wheeler on its Vehicle Physics Pro controller, where the vehicle's dynamics find it: the
    /// rider's steer (-1 full left ... 1 full right) is the steering input of the physics vehicle, which turns its front
    /// wheel.
    /// </summary>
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
