/*
 * Publishes whether the grills are currently drying, from GrillsAreDrying, under the GrillsDrying
 * bus key on each Write.
 */
namespace TellaDor.Services.Bus
{
    using VehicleDynamics;

    public class GrillsDryerWriter: ComponentWriter<IGrillDryControl, GrillsDryerWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.GrillsDrying, component.GrillsAreDrying());
        }

        public void Dispose()
        {
            
        }
    }
}
