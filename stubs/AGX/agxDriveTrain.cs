// Stands in for AGX Dynamics (agxDriveTrain): shafts, gears, clutches, and an engine whose speed follows its throttle over time while enabled.
using System;
using agxPowerLine;

namespace agxDriveTrain
{
    public class Shaft : RotationalUnit { }

    public class Gear : Connector
    {
        protected double ratio = 1;
        public void setGearRatio(double value) => ratio = value;
        public double getGearRatio() => ratio;
    }

    public class GearBox : Gear
    {
        agx.RealVector ratios = new agx.RealVector();
        int gear;
        public void setGearRatios(agx.RealVector values)
        {
            ratios = values ?? new agx.RealVector();
            setGear(gear);
        }
        public bool setGear(int index)
        {
            gear = index;
            if (index < 0 || index >= ratios.Count) return false;
            ratio = ratios[index];
            return true;
        }
    }

    public class Differential : Connector
    {
        internal bool locked;
        public void setLock(bool value) => locked = value;
    }

    public class DryClutch : Connector
    {
        internal double torqueCapacity, timeConstant, fraction = 1;
        internal bool autoLock, manualMode, locked;
        bool engaged;
        public void setTorqueCapacity(double value) => torqueCapacity = value;
        public void setTimeConstant(double value) => timeConstant = value;
        public void setAutoLock(bool value) => autoLock = value;
        public void setManualMode(bool value) => manualMode = value;
        public void setLock(bool value) => locked = value;
        public void setFraction(double value) => fraction = Math.Max(0, Math.Min(1, value));
        public void setEngage(bool value) => engaged = value;
        public bool isEngaged() => engaged;
        /// <summary>
        /// Only the engaged flag and a fraction above zero decide transmission here. Torque
        /// capacity, time constant, lock and auto-lock are stored but never read in this class. In
        /// AGX Dynamics, the capacity caps the torque the clutch passes, and engagement builds up
        /// over the time constant.
        /// </summary>
        internal bool Transmits => engaged && fraction > 0;
    }

    public class TorqueConverter : Connector
    {
        internal double pumpDiameter = 0.3;
        public void setPumpDiameter(double value) => pumpDiameter = value;
    }

    public class CombustionEngineParameters
    {
        public double idleRPM { get; set; } = 800;
        public double maxPowerRPM { get; set; } = 2200;
        public double displacementVolume { get; set; } = 0.012;
    }

    public class CombustionEngine : Unit, IDisposable
    {
        const double TimeConstant = 0.5, AirDensity = 1.2, AirFuelRatio = 14.5;
        readonly CombustionEngineParameters parameters;
        double throttle, rpm;
        bool enabled = true;

        public CombustionEngine(CombustionEngineParameters parameters) { this.parameters = parameters ?? new CombustionEngineParameters(); }
        public void setThrottle(double value) => throttle = Math.Max(0, Math.Min(1, value));
        public double getThrottle() => throttle;
        public void setEnable(bool value) => enabled = value;
        public bool getEnable() => enabled;
        public double getRPM() => rpm;
        public double getCylinderAirMassFlow() => AirDensity * parameters.displacementVolume * rpm / 120.0 * (0.2 + 0.8 * throttle);
        public double getAirFuelRatio() => AirFuelRatio;
        public void Dispose() { enabled = false; rpm = 0; }

        internal void Step(double dt)
        {
            double target = enabled ? parameters.idleRPM + throttle * (parameters.maxPowerRPM - parameters.idleRPM) : 0;
            rpm += (target - rpm) * Math.Min(1, dt / TimeConstant);
        }
    }
}
