using System.Collections.Generic;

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
    }
}
