/*
 * Publishes three separate heating states, mirror, windshield and auxiliary, each copied unchanged
 * from the heating component to its own bus key on each Write.
 */
namespace TellaDor.Services.Bus
{
    using VehicleDynamics;

    public class HeatingWriter : ComponentWriter<IHeating, HeatingWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.MirrorHeating, component.MirrorHeating);
            bus.Write(DataBusKey.WindshieldHeating, component.WindshieldHeating);
            bus.Write(DataBusKey.AuxHeating, component.AuxHeating);
        }

        public void Dispose()
        {
            
        }
    }
}
