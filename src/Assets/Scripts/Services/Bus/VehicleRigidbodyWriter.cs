using System;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    /// <summary>
    /// The machine's speed (km/h) from its body (an AGX machine's AlgoryxVehicleRigidbody), read back by the telemetry's
    /// Velocity and the speedometers.
    /// </summary>
    public class VehicleRigidbodyWriter : ComponentWriter<IVehicleRigidbody, VehicleRigidbodyWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.Velocity, (float)Math.Round(component.SpeedInKilometersPerHour(), 2));
        }

        public void Dispose()
        {
        }
    }
}
