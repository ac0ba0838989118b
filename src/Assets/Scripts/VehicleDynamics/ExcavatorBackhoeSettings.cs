/*
 * Backhoe options: lever dead zone, starting ISO/SAE mode, engine-off operation.
 */
using System;

namespace VehicleDynamics
{
    [Serializable]
    public class ExcavatorBackhoeSettings
    {
        public float inputDeadZone = 0.05f;
        public bool startInIsoSaeMode;
        public bool worksWithEngineOff;
    }
}
