/*
 * Bus writer that publishes the transfer position and the differential block state on each Write
 * call.
 */
namespace TellaDor.Services.Bus
{
    public class TransferWriter : ComponentWriter<VehicleDynamics.ITransfer, TransferWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.Transfer, component.TransferPosition);
            bus.Write(DataBusKey.DifferentialLock, component.DifferentialBlock);
        }

        public void Dispose()
        {
        }
    }
}
