/*
 * Publishes whether the hydraulics are prelubricating, from IsPrelubricating, under the
 * HydraulicsPrelubrication bus key each time Write is called.
 */
namespace TellaDor.Services.Bus
{
    using VehicleDynamics;

    public class HydraulicsPrelubricationWriter : ComponentWriter<IHydraulicsPrelubrication, HydraulicsPrelubricationWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.HydraulicsPrelubrication, component.IsPrelubricating);
        }

        public void Dispose()
        {
            
        }
    }
}
