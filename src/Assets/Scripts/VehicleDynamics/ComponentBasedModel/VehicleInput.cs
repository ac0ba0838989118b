using UnityEngine;

namespace VehicleDynamics
{
    /// <summary>
    /// The driver's controls of a machine whose input modules set its components directly: it reads them back from
    /// those components (throttle, brakes, parking brake, retarder, steering, key), and keeps the pedals that the input
    /// modules hand to it (clutch, trailer brake, hidden brake) and the bus channel of the brake pedal.
    /// </summary>
    public class VehicleInput : MonoBehaviour, IVehicleInput, IVehicleReliant
    {
        private Vehicle vehicle;
        private float clutchPedal;
        private float trailerBrake;
        private float hiddenBrake;
        private int brakeBusChannel;

        public void SetVehicle(Vehicle vehicle)
        {
            this.vehicle = vehicle;
        }

        private T Get<T>() where T : class => vehicle != null ? vehicle.GetInteriorComponent<T>() : null;

        public float Throttle()
        {
            var throttle = Get<IThrotle>();
            return throttle != null ? throttle.NormalizedThrotle : 0f;
        }

        public bool IsBraking() => Brake() > 0f;

        public int KeyState()
        {
            var ignition = Get<IIgnitionController>();
            return ignition != null ? (int)ignition.KeyStatus : 0;
        }

        /// <summary>The parking brake is on: the dumper's parking brake, or the handbrake of other machines.</summary>
        public bool IsHandbrake()
        {
            var brakes = Get<IVehicleBrakes>();
            return brakes is IDumperBrakes dumperBrakes ? dumperBrakes.ParkingBrake : brakes != null && brakes.HandBrakeEngaged;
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

        /// <summary>The brake pedal: the dumper's service brake, or the brake torque of other machines.</summary>
        public float Brake()
        {
            var brakes = Get<IVehicleBrakes>();
            return brakes is IDumperBrakes dumperBrakes ? dumperBrakes.ServiceBrake : brakes != null ? brakes.NormalizedBrakeTorque : 0f;
        }

        public float ClutchPedal() => clutchPedal;

        public int RetarderPosition()
        {
            var brakes = Get<IVehicleBrakes>();
            return brakes != null ? brakes.RetarderLevel() : 0;
        }

        public bool IsTrailerBrake() => trailerBrake > 0f;

        public bool IsHiddenBrake() => hiddenBrake > 0f;

        public void SetTrailerBrake(float brake) => trailerBrake = brake;

        public float Steer()
        {
            var steer = Get<ISteer>();
            return steer != null ? steer.NormalizedSteer : 0f;
        }

        public void SetHiddenBrake(float hiddenBrake) => this.hiddenBrake = hiddenBrake;

        public void SetClutchPedal(float clutchValue) => clutchPedal = clutchValue;

        public void SetBrakeBusChannel(int channel) => brakeBusChannel = channel;
    }
}
