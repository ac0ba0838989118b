/*
 * Reports dumper haul statistics: the cargo carried, the average speed, time and distance as
 * integers, the recorded load cycles and the active subcycle.
 */
using System.Collections.Generic;

namespace VehicleDynamics.ComponentBasedModel {
    public interface IDumperCycle
    {
        float CargoInVehicle { get; }
        int AVGCycleSpeed { get; }
        int AVGCycleTime { get; }
        int AVGCycleDistance { get; }

	    List<DumperLoadCycle> DumperLoadCycles { get; }
        DumperLoadCycle.DumperSubcycle CurrentDumperSubcycle { get; }
    }
}
