/*
 * Extends the shovel cycle contract with the list of recorded excavator load cycles.
 */
using System.Collections.Generic;

namespace VehicleDynamics.ComponentBasedModel
{
    public interface IBackhoeCycle : IShovelCycle
    {
        List<ShovelLoadCycle> ExcavatorCycles { get; }
    }
}
