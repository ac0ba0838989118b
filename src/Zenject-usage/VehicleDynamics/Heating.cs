/*
 * Stores the three heating switch states as they were last set. The setters only record them and
 * change nothing else here.
 */
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics
{
    // The cab's heating switches: mirrors, windshield and the auxiliary heater
    public class Heating : BaseVehicleComponent, IHeating
    {
        public bool MirrorHeating { get; private set; }
        public bool WindshieldHeating { get; private set; }
        public bool AuxHeating { get; private set; }

        public void SetMirrorHeating(bool state) => MirrorHeating = state;

        public void SetWindshieldHeating(bool state) => WindshieldHeating = state;

        public void SetAuxHeating(bool state) => AuxHeating = state;
    }
}
