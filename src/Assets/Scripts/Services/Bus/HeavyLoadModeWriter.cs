/*
 * Publishes whether heavy load mode is active, from IsActive, under the HeavyLoadMode key on each
 * Write.
 */
namespace TellaDor.Services.Bus
{
    using VehicleDynamics;

    public class HeavyLoadModeWriter : ComponentWriter<IHeavyLoadMode, HeavyLoadModeWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.HeavyLoadMode, component.IsActive);
        }

        public void Dispose()
        {
            
        }
    }
}
