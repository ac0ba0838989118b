using System;
using System.Collections.Generic;
using VehicleDynamics;

namespace TellaDor.Services
{
    /// <summary>The cargo of the scenery: its ditches (and pipelines), by name.</summary>
    public interface ISceneryCargoManager
    {
        /// <summary>The ditch of that name; null when there is none.</summary>
        IDitch GetDitch(string name);

        /// <summary>Every ditch of the scenery; null when there is none.</summary>
        List<IDitch> GetDitches();

        /// <summary>The cargo unloaded in the load zones since the last operation.</summary>
        float CargoUnloaded { get; }

        /// <summary>Empties the loads of the dumpers that the trainee does not drive.</summary>
        void SetLoadDumpersAsEmpty();

        /// <summary>Cargo unloaded (kg) in an unload zone of the scenery, with the zone.</summary>
        event Action<float, UnloadZoneContainer> OnUnloaded;

        /// <summary>Sets the load of the trainee's dumper to that percentage.</summary>
        void SetUserDumperLoadLevel0();
        void SetUserDumperLoadLevel25();
        void SetUserDumperLoadLevel50();
        void SetUserDumperLoadLevel75();
        void SetUserDumperLoadLevel100();
    }
}
