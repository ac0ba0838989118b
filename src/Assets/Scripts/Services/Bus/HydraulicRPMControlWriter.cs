/*
 * Publishes the hydraulic RPM control's idle-mode flag under IdleMode and its current power mode
 * under PowerMode on each Write.
 */
namespace TellaDor.Services.Bus
{
    using VehicleDynamics;

    public class HydraulicRPMControlWriter : ComponentWriter<IHydraulicRPMControl, HydraulicRPMControlWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.IdleMode, component.IsIdleModeActive);
            bus.Write(DataBusKey.PowerMode, component.PowerMode);
        }

        public void Dispose()
        {
            
        }
    }
}
