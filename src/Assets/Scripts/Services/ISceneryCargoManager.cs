/*
 * Ditches by name or all at once, the cargo unloaded so far, and emptying the dumpers. It sets the
 * user's dumper to one of five fixed load levels named 0, 25, 50, 75 and 100. OnUnloaded passes an
 * amount and the unload zone.
 */
using System;
using System.Collections.Generic;
using VehicleDynamics;

namespace TellaDor.Services
{
    public interface ISceneryCargoManager
    {
        IDitch GetDitch(string name);

        List<IDitch> GetDitches();

        float CargoUnloaded { get; }

        void SetLoadDumpersAsEmpty();

        event Action<float, UnloadZoneContainer> OnUnloaded;

        void SetUserDumperLoadLevel0();
        void SetUserDumperLoadLevel25();
        void SetUserDumperLoadLevel50();
        void SetUserDumperLoadLevel75();
        void SetUserDumperLoadLevel100();
    }
}
