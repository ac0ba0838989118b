using System;

namespace VehicleDynamics
{
    /// <summary>
    /// The load parameters of one of a machine's shovels (the front loader's or the back excavator's of a backhoe loader).
    /// </summary>
    [Serializable]
    public class ShovelLoadParameters
    {
    }
}
