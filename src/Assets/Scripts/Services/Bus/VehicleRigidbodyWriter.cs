/*
 * Writes the vehicle's speed in km/h to the data bus on every Write, rounded to two decimals, so
 * 42.3456 becomes 42.35.
 */
using System;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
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
