/*
 * Serializable record of one truck loaded by a shovel. It holds the truck totals and cell fill
 * values, plus a list of per-bucket subcycles, each with its own number, load, percent, time,
 * distance and error counts.
 */
using System.Collections.Generic;

namespace VehicleDynamics.ComponentBasedModel
{
    [System.Serializable]
    public class ShovelLoadCycle
    {
        public int TruckNum;
        public int TruckLoad;
        public int TruckUnloads;
        public int TruckTime;
        public int TruckDistance;

        public List<int> TruckCellsFilling;

        public List<LoadSubcycle> shovelCycle;

        [System.Serializable]
        public class LoadSubcycle
        {
            public int CycleNum;
            public int CycleLoad;
            public int CyclePercentLoad;
            public int CycleTime;
            public int CycleDistance;
            public int SecurityErrors;
            public int EfficiencyErrors;
        }
    }
}
