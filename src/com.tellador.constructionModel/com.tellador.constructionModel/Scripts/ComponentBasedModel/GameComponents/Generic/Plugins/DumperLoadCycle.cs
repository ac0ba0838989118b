/*
 * Serializable data for one dumper haul: a cycle number and two subcycle records, loaded and
 * unloaded. Type holds the DumperSubcycleType value as an int.
 */
namespace VehicleDynamics.ComponentBasedModel
{
    [System.Serializable]
    public class DumperLoadCycle
    {
        public int CycleNum;

        public DumperSubcycle LoadCycle;

        public DumperSubcycle UnloadCycle;

        /// <summary>
        /// The values start at 1, so a Type of 0 marks a record that CreateNewSubcycle did not
        /// build.
        /// </summary>
        public enum DumperSubcycleType { Loaded = 1, Unloaded = 2 }

        [System.Serializable]
        public class DumperSubcycle
        {
            public int Type;
            public int Load;
            public int LoadPercent;
            public int Time;
            /// <summary>
            /// AcculTime copies Time until accumulation is frozen, while Time keeps counting.
            /// </summary>
            public int AcculTime;
            public int Distance;

            public int AvgAscentSlopePercent;
            public int AvgDescentSlopePercent;
            public int AVGRetarderPercent;
            public bool ARC;
            public int AVGGear;
            public int AVGRpm;
            public int AVGBrakeTemp;
            public int MaxBrakeTemp;
            public int AVGSpeed;
            public int MaxSpeed;
            public int SecurityErrors;
            public int EfficiencyErrors;
        }
    }
}
