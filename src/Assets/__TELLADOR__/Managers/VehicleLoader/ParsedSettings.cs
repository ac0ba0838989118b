/*
 * Serializable holder for a single float named loadPercentage.
 */
using System;

namespace VehicleFactory
{
    [Serializable]
    public class ParsedSettings
    {
        public float loadPercentage;
    }
}
