/*
 * Publishes the cargo fill level rounded to three decimals, so 0.45678 becomes 0.457, plus the
 * average load percent unrounded.
 */
using System;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class CargoWriter : ComponentWriter<ICargo, CargoWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.CargoFillRate, (float)Math.Round(component.FillLevel(), 3));
            bus.Write(DataBusKey.AverageLoadPercent, component.AverageLoadPercent());
        }

        public void Dispose()
        {

        }
    }
}
