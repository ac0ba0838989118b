/*
 * Writes the detector's total mass under MassLoaded and its average blade load under AVGBladeLoad,
 * both read through method calls on each Write.
 */
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class BladeMassDetectorWriter : ComponentWriter<BladeMassDetector, BladeMassDetectorWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.MassLoaded, component.GetTotalMass());
            bus.Write(DataBusKey.AVGBladeLoad, component.GetAVGBladeLoad());
        }
        
        public void Dispose()
        {

        }
    }

}
