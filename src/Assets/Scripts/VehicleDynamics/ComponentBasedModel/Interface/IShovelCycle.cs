/*
 * Read-only shovel loading statistics: counts, integer averages per truck and cycle, and the
 * recorded and current load cycles.
 */
using System.Collections.Generic;

namespace VehicleDynamics.ComponentBasedModel {
    public interface IShovelCycle
    {
        int TotalSubcyclesCounter { get; }
        int CargosMoved { get; }
        int AVGTruckTime { get; }
        int AVGCycleTime { get; }
        int AVGTruckLoad { get; }
        int AVGTruckDistance { get; }

        List<ShovelLoadCycle> LoadCycles { get; }
        ShovelLoadCycle CurrentLoadCycle { get; }
    }
}
