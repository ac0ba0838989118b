/*
 * Bus writer that publishes the parking brake state under the hand brake key.
 */
namespace TellaDor.Services.Bus
{
    public class XEBrakesWriter : ComponentWriter<VehicleDynamics.IXEBrakes, XEBrakesWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.HandBrake, component.ParkingBrake);
        }

        public void Dispose() { }
    }
}
