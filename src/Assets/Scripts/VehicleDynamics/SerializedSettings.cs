using System;

namespace VehicleDynamics
{
    [Serializable]
    public class SerializedSettings
    {
        public Cargo.Settings CargoSettings = new Cargo.Settings();
        public int SpeedLimit;
        // Whether the results count distances in turns of a wheel of this radius (metres)
        public bool hasDistanceInWheelTurns;
        public float wheelTurningRadius;
        // The ranges of the speedometer and of the engine temperature gauge
        public SpeedSerializedSettings.Settings SpeedSettings = new SpeedSerializedSettings.Settings();
        public EngineTempSerializedSettings.Settings engineTempSettings = new EngineTempSerializedSettings.Settings();
    }
}
