/*
 * Publishes dumper haul-cycle statistics on each Write: three running averages, the latest cycle
 * number and the details of the current subcycle. Whether any load cycle has been recorded decides
 * between the real subcycle values and a block of zeros.
 */
namespace TellaDor.Services.Bus
{
    using System.Linq;
    using VehicleDynamics.ComponentBasedModel;

    public class DumperCycleWriter : ComponentWriter<IDumperCycle, DumperCycleWriter>, IBusWriter
    {
        public void Write()
        {
            bus.Write(DataBusKey.AVGCycleSpeed, component.AVGCycleSpeed);
            bus.Write(DataBusKey.AVGCycleTime, component.AVGCycleTime);
            bus.Write(DataBusKey.AVGCycleDistance, component.AVGCycleDistance);


            // LastOrDefault returns null for an empty cycle list, which selects the zeroed branch
            // below.
            DumperLoadCycle lastCycle = component.DumperLoadCycles.LastOrDefault();

            if (lastCycle != null)
            {
                // The cycle number comes from the last recorded cycle, but the detailed fields
                // come from CurrentDumperSubcycle, not from that last cycle.
                bus.Write(DataBusKey.CycleNum, lastCycle.CycleNum);
                WriteCycle(component.CurrentDumperSubcycle);
            }
            else
            {
                // A CycleNum of 0 marks that no cycle has been recorded yet.
                bus.Write(DataBusKey.CycleNum, 0);
                WriteEmptyCycle();
            }
        }

        /// <summary>
        /// Writes the same eighteen keys as WriteEmptyCycle in the same order, so a key added to
        /// one branch must be added to the other for both to cover the same bus entries.
        /// </summary>
        private void WriteCycle(DumperLoadCycle.DumperSubcycle cycle)
        {      
            bus.Write(DataBusKey.CycleType, cycle.Type);
            bus.Write(DataBusKey.CycleLoad, cycle.Load);
            bus.Write(DataBusKey.CyclePercentLoad, cycle.LoadPercent);
            bus.Write(DataBusKey.CycleTime, cycle.Time);
            bus.Write(DataBusKey.CycleAcculTime, cycle.AcculTime);
            bus.Write(DataBusKey.CycleDistance, cycle.Distance);
            bus.Write(DataBusKey.CycleAVGAscentSlopePercent, cycle.AvgAscentSlopePercent);
            bus.Write(DataBusKey.CycleAVGDescentSlopePercent, cycle.AvgDescentSlopePercent);
            bus.Write(DataBusKey.CycleAVGRetarderPercent, cycle.AVGRetarderPercent);
            bus.Write(DataBusKey.CycleARC, cycle.ARC);
            bus.Write(DataBusKey.CycleAVGGear, cycle.AVGGear);
            bus.Write(DataBusKey.CycleAVGRpm, cycle.AVGRpm);
            bus.Write(DataBusKey.CycleAVGBrakeTemp, cycle.AVGBrakeTemp);
            bus.Write(DataBusKey.CycleMaxBrakeTemp, cycle.MaxBrakeTemp);
            bus.Write(DataBusKey.CycleAVGSpeed, cycle.AVGSpeed);
            bus.Write(DataBusKey.CycleMaxSpeed, cycle.MaxSpeed);
            bus.Write(DataBusKey.CycleSecurityErrors, cycle.SecurityErrors);
            bus.Write(DataBusKey.CycleEfficiencyErrors, cycle.EfficiencyErrors);
        }

        private void WriteEmptyCycle()
        {
            bus.Write(DataBusKey.CycleType, 0);
            bus.Write(DataBusKey.CycleLoad, 0);
            bus.Write(DataBusKey.CyclePercentLoad, 0);
            bus.Write(DataBusKey.CycleTime, 0);
            bus.Write(DataBusKey.CycleAcculTime, 0);
            bus.Write(DataBusKey.CycleDistance, 0);
            bus.Write(DataBusKey.CycleAVGAscentSlopePercent, 0);
            bus.Write(DataBusKey.CycleAVGDescentSlopePercent, 0);
            bus.Write(DataBusKey.CycleAVGRetarderPercent, 0);
            // CycleARC is reset with false, while every other field gets 0.
            bus.Write(DataBusKey.CycleARC, false);
            bus.Write(DataBusKey.CycleAVGGear, 0);
            bus.Write(DataBusKey.CycleAVGRpm, 0);
            bus.Write(DataBusKey.CycleAVGBrakeTemp, 0);
            bus.Write(DataBusKey.CycleMaxBrakeTemp, 0);
            bus.Write(DataBusKey.CycleAVGSpeed, 0);
            bus.Write(DataBusKey.CycleMaxSpeed, 0);
            bus.Write(DataBusKey.CycleSecurityErrors, 0);
            bus.Write(DataBusKey.CycleEfficiencyErrors, 0);
        }

        public void Dispose()
        {
            
        }
    }
}
