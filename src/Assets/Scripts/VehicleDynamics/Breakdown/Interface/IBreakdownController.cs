using System;
using System.Collections.Generic;

namespace VehicleDynamics.Breakdown
{
    /// <summary>
    /// Breakdown changes are reported through these events; OnRepairedAll has no payload, so a
    /// handler must call GetBrokendowns to learn what is still broken.
    /// </summary>
    public interface IBreakdownController
    {
        event Action<Breakdown> OnBrokendown;
        event Action<Breakdown> OnRepaired;
        event Action<Breakdown> OnToggled;
        event Action OnRepairedAll;

        /// <summary>
        /// Activates all the breakdowns
        /// </summary>
        void BreakAll();

        /// <summary>
        /// This function activates a specific breakdown
        /// </summary>
        /// <param name="id">The id of the Breakdown to break</param>
        void Break(Id id);

        /// <summary>
        /// Resolves all Breakdowns
        /// </summary>
        void RepairAll();

        /// <summary>
        /// Resolves a specific Breakdown
        /// </summary>
        /// <param name="id">The id of the Breakdown to resolve</param>
        void Repair(Id id);

        void Toogle(Id id);

        List<Breakdown> GetBrokendowns();

        List<Breakdown> GetAllVehicleBreakdowns();

        List<Id> GetAllIdVehicleBreakdowns();
    }
}
