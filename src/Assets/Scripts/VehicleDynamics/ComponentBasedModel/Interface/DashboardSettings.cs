/*
 * Serializable gauge range: values 0 to 140 by default, paired with rotations 135 and -135.
 */
using System;

namespace VehicleDynamics {
    [Serializable]
    public class DashboardSettings
    {
        public int ValueMin;
        public int ValueMax = 140;
        public float MinValueRotation = 135f;
        public float MaxValueRotation = -135f;
    }
}
