/*
 * Publishes gearbox mode, shift and block state, the current and preselected gear, and gear
 * statistics on each Write. XEGear and AVGGear are rounded to two and one decimals, and
 * RGearTimePerc to a whole number, each then cast to float.
 */
using System;
using UnityEngine;
using VehicleDynamics;

namespace TellaDor.Services.Bus
{
    public class GearboxWriter : ComponentWriter<IGearbox, GearboxWriter>, IBusWriter
    {
        public void Write()
        {            
            bus.Write(DataBusKey.IsAutomatic, component.IsAutomatic());
            bus.Write(DataBusKey.IsManual, component.IsManual());
            bus.Write(DataBusKey.IsGearboxShifting, component.IsShifting());
            bus.Write(DataBusKey.Gear, component.Gear());
            bus.Write(DataBusKey.AutomaticGear, component.GetAutomaticMode());
            bus.Write(DataBusKey.IsTemporalMode, component.IsTemporalMode);
            bus.Write(DataBusKey.GearSW, ConvertGearValue(component.Gear()));
            bus.Write(DataBusKey.IsGearboxBlocked, component.IsBlocked);
            bus.Write(DataBusKey.PreselectedGear, component.PreselectedGear);
            bus.Write(DataBusKey.XEGear, (float)(Math.Round(component.XEGear,2)));
            bus.Write(DataBusKey.AVGGear, (float)(Math.Round(component.AVGGear,1)));
            bus.Write(DataBusKey.RGearTimePerc, (float)(Math.Round(component.RGearTimePerc,0)));
        }

        /// <summary>
        /// Encodes a gear as a tenth of its number for GearSW, so 3 becomes 0.3 and 0 becomes 0.0;
        /// reverse, -1, maps to 0.9 instead of -0.1.
        /// </summary>
        private float ConvertGearValue(int gear)
        {
            if (gear == -1)
            {
                return 0.9f;
            }
            
            return gear / 10.0f;
        }

        public void Dispose()
        {
            
        }
    }
}
