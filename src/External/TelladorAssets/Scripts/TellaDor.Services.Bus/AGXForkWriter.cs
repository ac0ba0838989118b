/*
 * Copies the lifter's lift, tilt, side shift and forward shift values and its loaded mass onto the
 * data bus each time Write runs; instances are built through ComponentWriter.Create.
 */
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class AGXForkWriter : ComponentWriter<ILifter, AGXForkWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.Lift, component.LiftValue);
            bus.Write(DataBusKey.Tilt, component.TiltValue);
            bus.Write(DataBusKey.SideShift, component.SideShiftValue);
            bus.Write(DataBusKey.ForwardShift, component.ForwardShiftValue);
            bus.Write(DataBusKey.MassLoaded, component.MassLoaded);
        }

        public void Dispose()
        {

        }
    }

}
