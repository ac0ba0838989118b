/*
 * Answers input queries by asking the vehicle's interior components first (throttle, ignition,
 * brakes, steer). When one is missing, it reads the physics vehicle's raw input channel. Clutch,
 * trailer and hidden brake values are only stored from their setters. The vehicle can arrive
 * directly or be found as a parent of the physics vehicle.
 */
using UnityEngine;
using VehiclePhysics;

namespace VehicleDynamics
{
    public class VehicleInput : MonoBehaviour, IVehicleInput, IVehicleReliant, IVehiclePhysicsReliant
    {
        private Vehicle vehicle;
        private VehicleBase vehicleBase;
        private float clutchPedal;
        private float trailerBrake;
        private float hiddenBrake;
        private int brakeBusChannel;

        public void SetVehicle(Vehicle vehicle)
        {
            this.vehicle = vehicle;
        }

        public void SetVehiclePhysics(VehicleBase vehiclebase)
        {
            vehicleBase = vehiclebase;
            // A vehicle set earlier by SetVehicle is kept; the parent lookup only fills the gap.
            if (vehicle == null)
                vehicle = vehiclebase.GetComponentInParent<Vehicle>();
        }

        /// <summary>
        /// Without a vehicle, every lookup yields null, which sends callers to their channel or
        /// zero fallbacks.
        /// </summary>
        private T Get<T>() where T : class => vehicle != null ? vehicle.GetInteriorComponent<T>() : null;

        // An entry of the physics vehicle's input channel, as a ratio
        private float Channel(int entry) => vehicleBase != null ? vehicleBase.data.Get(VehiclePhysics.Channel.Input, entry) / 10000f : 0f;

        public float Throttle()
        {
            var throttle = Get<IThrotle>();
            return throttle != null ? throttle.NormalizedThrotle : Channel(InputData.Throttle);
        }

        public bool IsBraking() => Brake() > 0f;

        public int KeyState()
        {
            var ignition = Get<IIgnitionController>();
            // Without an ignition controller, the key state reads 0.
            return ignition != null ? (int)ignition.KeyStatus : 0;
        }

        public bool IsHandbrake()
        {
            var brakes = Get<IVehicleBrakes>();
            // Dumper brakes are checked first and take priority. Any other brakes use their
            // handbrake flag, and with no brakes a positive handbrake channel counts.
            return brakes is IDumperBrakes dumperBrakes ? dumperBrakes.ParkingBrake : brakes != null ? brakes.HandBrakeEngaged : Channel(InputData.Handbrake) > 0f;
        }

        public float FrontBrake()
        {
            var brakes = Get<IVehicleBrakes>();
            return brakes != null ? brakes.FrontBrake : 0f;
        }

        public float RearBrake()
        {
            var brakes = Get<IVehicleBrakes>();
            return brakes != null ? brakes.RearBrake : 0f;
        }

        public float Brake()
        {
            var brakes = Get<IVehicleBrakes>();
            // Same order as IsHandbrake, so IsBraking on a dumper follows its service brake.
            return brakes is IDumperBrakes dumperBrakes ? dumperBrakes.ServiceBrake : brakes != null ? brakes.NormalizedBrakeTorque : Channel(InputData.Brake);
        }

        public float ClutchPedal() => clutchPedal;

        public int RetarderPosition()
        {
            var brakes = Get<IVehicleBrakes>();
            return brakes != null ? brakes.RetarderLevel() : 0;
        }

        /// <summary>
        /// Any positive value counts as engaged.
        /// </summary>
        public bool IsTrailerBrake() => trailerBrake > 0f;

        public bool IsHiddenBrake() => hiddenBrake > 0f;

        public void SetTrailerBrake(float brake) => trailerBrake = brake;

        public float Steer()
        {
            var steer = Get<ISteer>();
            return steer != null ? steer.NormalizedSteer : Channel(InputData.Steer);
        }

        public void SetHiddenBrake(float hiddenBrake) => this.hiddenBrake = hiddenBrake;

        public void SetClutchPedal(float clutchValue) => clutchPedal = clutchValue;

        public void SetBrakeBusChannel(int channel) => brakeBusChannel = channel;
    }
}
