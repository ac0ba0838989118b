/*
 * Holds the last values set for the cab's air controls. Each setter stores its argument as given,
 * with no range check. FanSpeed reads the fan state's underlying enum value as an int.
 */
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    // The cab's air conditioning: its four air levers, its switch and its fan's speed
    public class AirConditioning : BaseVehicleComponent, IAirConditioning
    {
        public FanSpeedState FanSpeedState { get; private set; }
        public float AirLever1 { get; private set; }
        public float AirLever2 { get; private set; }
        public float AirLever3 { get; private set; }
        public float AirLever4 { get; private set; }
        public bool AirSwitch { get; private set; }
        /// <summary>
        /// Because this is an enum cast, the number is the member's declared value, whatever that
        /// member is called.
        /// </summary>
        public int FanSpeed => (int)FanSpeedState;

        public void SetAirLever1(float state) => AirLever1 = state;

        public void SetAirLever2(float state) => AirLever2 = state;

        public void SetAirLever3(float state) => AirLever3 = state;

        public void SetAirLever4(float state) => AirLever4 = state;

        public void SetAirSwitch(bool state) => AirSwitch = state;

        public void SetFanSpeed(FanSpeedState fanSpeedInput) => FanSpeedState = fanSpeedInput;
    }
}
