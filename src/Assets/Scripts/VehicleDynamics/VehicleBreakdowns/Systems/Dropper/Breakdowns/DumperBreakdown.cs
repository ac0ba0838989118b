/*
 * Base for dumper faults. It adds a severity level and an event that is raised with the fault
 * after each Break and Repair.
 */
using System;
using UnityEngine.Events;
using VehicleDynamics.Breakdown;

namespace VehicleDynamics
{
    [Serializable]
    public abstract class DumperBreakdown : Breakdown.Breakdown
    {
        public enum ErrorLevel
        {
            Level_1,
            Level_2S,
            Level_2,
            Level_3,
        }

        public event UnityAction<DumperBreakdown> onErrorLevelChange;
        public abstract ErrorLevel errorLevel { get; }
        
        public override void Setup(TellaDor.Vehicles.IUserVehicle userVehicle)
        {
            base.Setup(userVehicle);
        }

        public override void Break()
        {
            base.Break();
            // Raised after base.Break whether or not the flag changed, since the base may have
            // returned early.
            FireOnErrorLevelChange();
        }

        public override void Repair()
        {
            base.Repair();
            FireOnErrorLevelChange();
        }

        protected void FireOnErrorLevelChange() => onErrorLevelChange?.Invoke(this);
    }
}
