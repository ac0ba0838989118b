using System;

namespace VehicleFactory
{
    /// <summary>The options, parsed from the exercise, that change how a vehicle is instantiated: how full its load starts.</summary>
    [Serializable]
    public class ParsedSettings
    {
        public float loadPercentage;
    }
}
