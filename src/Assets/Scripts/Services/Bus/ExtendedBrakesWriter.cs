/*
 * Publishes the hand brake twice: HandBrake as the engaged flag and HandBrakeRaw as the normalized
 * hand-brake torque.
 */
namespace TellaDor.Services.Bus
{
    using VehicleDynamics;

    public class ExtendedBrakesWriter : ComponentWriter<IVehicleBrakes, ExtendedBrakesWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.HandBrake, component.HandBrakeEngaged);
            bus.Write(DataBusKey.HandBrakeRaw, component.NormalizedHandBrakeTorque);
        }

        public void Dispose()
        {
            
        }
    }
}
