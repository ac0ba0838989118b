/*
 * Holds the selected forward and reverse gears and their ratios as floats. ProgressiveGearBox
 * increments and decrements the gear fields directly.
 */
using UnityEngine;
using VehicleDynamics.AGX;

using agx;
using agxDriveTrain;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics;

namespace VehicleDynamics
{
    public class CurrentXEGears
    {
        public float forwardGear;
        public float reverseGear;
        public float forwardGearRatio;
        public float reverseGearRatio;
    }

}
