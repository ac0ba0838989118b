using System;

namespace VehicleDynamics
{
    /// <summary>
    /// The settings of a backhoe loader's excavator arm: how far a lever must go to move a part, the command pattern it
    /// starts in (ISO or SAE), and whether its swing and sideshift move with the engine stopped (an accumulator).
    /// </summary>
    [Serializable]
    public class ExcavatorBackhoeSettings
    {
        public float inputDeadZone = 0.05f;
        public bool startInIsoSaeMode;
        public bool worksWithEngineOff;
    }
}
