using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    // The blackout switch (every light off) and the dash switch that keeps the dashboard lit
    public class Blackout : BaseVehicleComponent, IBlackout
    {
        bool IBlackout.Blackout => BlackoutOn;
        public bool BlackoutOn { get; private set; }
        public bool Dash { get; private set; }

        public void SetBlackout(bool state) => BlackoutOn = state;

        public void SetDash(bool state) => Dash = state;
    }
}
