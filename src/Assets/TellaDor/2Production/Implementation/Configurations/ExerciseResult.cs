/*
 * Stores the outcome of one exercise as a ScriptableObject: logged infractions and events,
 * statistics, goals with the required and repeated counts, start and end points, TM variables,
 * average cycle and truck figures, and the work cycles and ditches of each machine.
 */
using System.Collections.Generic;
using TellaDor.Serialization;
using UnityEngine;

namespace TellaDor
{
    public class ExerciseResult : ScriptableObject
    {
        public List<HistoryLog> Infractions;
        public List<EventHistory> Events;
        public ExerciseResults Statistics;

        public List<Goal> Goals;
        public int RequiredGoals;
        public int RepetitionsOfGoals;

        public int StartingPoints;
        public int EndPoints;

        public List<TMVariable> TMVariables;

        public float AVGCycleTime;
        public float AVGCycleSpeed;
        public float AVGTruckTime;
        public float AVGTruckLoad;
        public float AVGTruckDistance;

        public List<MachineryCargoCycle> CargoCycles;
        public List<ShovelCycle> ShovelCycles;
        /// <summary>
        /// Backhoe cycles reuse the ShovelCycle type but are kept in their own list.
        /// </summary>
        public List<ShovelCycle> BackhoeCycles;
        public List<DumperCycle> DumperCycles;
        public List<CraneCycle> CraneCycles;
        public List<Ditch> Ditches;
    }
}
