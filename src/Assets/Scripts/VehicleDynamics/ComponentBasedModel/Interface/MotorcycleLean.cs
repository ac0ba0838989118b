using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    // The rider's lean on a rig with seat sensors or an inclinometer: the rider's body leans with it and, riding, the
    // lean steers with the handlebar, fully from MaxSpeed (km/h) on.
    public class MotorcycleLean : MonoBehaviour, IMotorcycleLean, IVehiclePhysicsReliant
    {
        private VehicleBase vehicle;

        public float LeanBasedOnSeatSensors { get; set; }
        public float LeanBasedOnInclinometer { get; set; }
        public float LeanInput { get; set; }
        public float MaxSpeed { get; set; } = 30f;

        public float SteerInput
        {
            set
            {
                LeanInput = Mathf.Clamp(LeanBasedOnSeatSensors + LeanBasedOnInclinometer, -1f, 1f);
                var body = GetComponent<BodyLeanDescriptor>();
                body.body.localRotation = Quaternion.Euler(0f, 0f, -LeanInput * body.bodyMaxLean);
                GetComponent<IHandlebarController>().SteerInput = value + LeanInput * Mathf.Clamp01(vehicle.speed * 3.6f / MaxSpeed);
            }
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase) => vehicle = vehiclebase;
    }
}
