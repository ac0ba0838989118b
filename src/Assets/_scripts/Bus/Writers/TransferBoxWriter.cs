/*
 * Bus writer that publishes the transfer box input and turns the engaged value into two flags.
 */
namespace TellaDor.Services.Bus
{
    public class TransferBoxWriter : ComponentWriter<VehicleDynamics.ITransferBox, TransferBoxWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.TransferBoxTypeInput, component.TransferBoxInput);
            // An engaged value of 0 sets this flag and 1 sets the neutral flag; any other value
            // clears both.
            bus.Write(DataBusKey.GearTortu, component.TransferBoxEngaged == 0);
            bus.Write(DataBusKey.TransferBoxNeutral, component.TransferBoxEngaged == 1);
        }

        public void Dispose()
        {
        }
    }
}
