/*
 * Exposes the recorded crane cycles and the cycle currently in progress.
 */
using System.Collections.Generic;

namespace VehicleDynamics.ComponentBasedModel {
    public interface ICraneCycle
    {
        List<CraneCycle> CraneCycles { get; }
        CraneCycle CurrentCycle { get; }
    }
}
