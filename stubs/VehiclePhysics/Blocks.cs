// Stands in for Vehicle Physics Pro: the blocks (engine, motor, gearbox, gear, differential, brake, wheel) and their settings.
using System.Collections.Generic;
using UnityEngine;

namespace VehiclePhysics
{
    // A drivetrain part. Block.Connect(a, b) makes b drive a: torque goes down to the wheels, rpm comes up from them.
    public class Block
    {
        internal const float RpmToRad = Mathf.PI / 30f;

        internal Block input;
        internal readonly List<Block> outputs = new List<Block>();

        /// <summary>
        /// The output index is ignored: driven blocks are appended in call order. Vehicle Physics
        /// Pro ties each one to that output slot.
        /// </summary>
        public static void Connect(Block driven, Block driver, int output)
        {
            driven.input = driver;
            if (!driver.outputs.Contains(driven)) driver.outputs.Add(driven);
        }

        // Connect(a, b, c): c drives b, b drives a.
        public static void Connect(params Block[] chain)
        {
            for (int i = 0; i + 1 < chain.Length; i++) Connect(chain[i], chain[i + 1], 0);
        }

        internal virtual void Step(float dt) { }
        // Torque on the block's shaft, split evenly among its outputs.
        internal virtual float ShaftTorque() => input != null ? input.OutputTorque() : 0f;
        internal float OutputTorque() => ShaftTorque() / Mathf.Max(1, outputs.Count);
        internal virtual float Rpm()
        {
            if (outputs.Count == 0) return 0f;
            float sum = 0f;
            foreach (var o in outputs) sum += o.Rpm();
            return sum / outputs.Count;
        }
    }

    public class Engine : Block
    {
        public enum ClutchType { LockRatio }

        public class Settings
        {
            public float idleRpm = 800f;
            public float idleRpmTorque = 200f;
            public float peakRpm = 1800f;
            public float peakRpmTorque = 600f;
            public float maxRpm = 2500f;
            public float frictionTorque = 50f;
            public float stallBias = 0.5f;
            public bool canStall;
        }

        public class ClutchSettings
        {
            public ClutchType type;
        }

        public Settings settings = new Settings();
        public ClutchSettings clutchSettings = new ClutchSettings();

        public int ignitionInput;     // -1 stop, 0 keep, 1 start
        public float throttleInput;
        public float allowedFuelRatio = 1f;

        public float sensorRpm { get; private set; }
        public float sensorLoad { get; private set; }
        public float sensorFlywheelTorque { get; private set; }
        public float sensorPower { get; private set; }     // kW
        public float sensorFuelRate { get; private set; }  // g/s
        public bool sensorWorking { get; private set; }
        public bool sensorStalled { get; private set; }
        public bool sensorStarting { get; private set; }
        public bool sensorRpmLimiter { get; private set; }

        const float RpmTimeConstant = 0.5f;      // s for the rpm to cover most of the way to its target
        const float FuelPerKWh = 230f;           // g of diesel per kWh of combustion work
        const float FuelDensity = 832f;          // g/l

        // The engine runs free of the wheels: while it works its rpm goes from idle toward maxRpm with the throttle.
        internal override void Step(float dt)
        {
            float fuel = Mathf.Clamp01(allowedFuelRatio);
            sensorStarting = ignitionInput > 0 && !sensorWorking;
            if (sensorStarting) sensorStalled = false;
            if (ignitionInput < 0) sensorWorking = false;
            else if (ignitionInput > 0 && fuel > 0f) sensorWorking = true;
            // The starter cranks a starting engine up to the speed at which it catches and no longer stalls.
            if (sensorStarting && sensorWorking) sensorRpm = Mathf.Max(sensorRpm, settings.idleRpm * settings.stallBias);

            float throttle = sensorWorking ? Mathf.Clamp01(throttleInput) * fuel : 0f;
            float target = sensorWorking && fuel > 0f ? Mathf.Lerp(settings.idleRpm, settings.maxRpm, throttle) : 0f;
            sensorRpm += (target - sensorRpm) * Mathf.Clamp01(dt / RpmTimeConstant);
            if (sensorWorking && sensorRpm < settings.idleRpm * settings.stallBias && settings.canStall)
            {
                sensorWorking = false;
                sensorStalled = true;
            }

            float curve = TorqueAt(sensorRpm);
            float combustion = sensorWorking ? throttle * curve : 0f;
            float friction = sensorRpm > 0f ? settings.frictionTorque * (1f - throttle) : 0f;
            sensorFlywheelTorque = combustion - friction;
            sensorLoad = sensorFlywheelTorque >= 0f ? (curve > 0f ? sensorFlywheelTorque / curve : 0f)
                : (settings.frictionTorque > 0f ? sensorFlywheelTorque / settings.frictionTorque : 0f);
            float w = sensorRpm * RpmToRad;
            sensorPower = sensorFlywheelTorque * w / 1000f;
            sensorFuelRate = sensorWorking ? (combustion + settings.frictionTorque) * w / 1000f * FuelPerKWh / 3600f : 0f;
            sensorRpmLimiter = sensorWorking && sensorRpm >= settings.maxRpm * 0.99f;
        }

        float TorqueAt(float rpm)
        {
            var s = settings;
            if (rpm <= s.idleRpm) return s.idleRpm > 0f ? s.idleRpmTorque * rpm / s.idleRpm : 0f;
            if (rpm <= s.peakRpm) return Mathf.Lerp(s.idleRpmTorque, s.peakRpmTorque, Mathf.InverseLerp(s.idleRpm, s.peakRpm, rpm));
            return s.peakRpmTorque * s.peakRpm / rpm;
        }

        internal override float ShaftTorque() => sensorFlywheelTorque;
        internal override float Rpm() => sensorRpm;

        // Litres per 100 km at the given speed (m/s); nothing when still.
        public float CalculateInstantFuelConsumption(float speed)
        {
            float v = Mathf.Abs(speed);
            return v < 0.1f ? 0f : sensorFuelRate / FuelDensity / v * 100000f;
        }
    }

    public class ElectricMotor : Block
    {
        public class Settings
        {
            public float maxPower = 1000f;     // kW
            public float maxRpm = 3000f;
            public float minPower = -1000f;    // kW, regeneration
            public float minTorque = -10000f;  // Nm, regeneration
            public float brakeGain = 100f;     // Nm per unit of brake pressure
        }

        public Settings settings = new Settings();

        public int gearInput;          // -1, 0, 1
        public float throttleInput;
        public float brakePressure;    // 0 ... 100

        public float sensorRpm { get; private set; }
        public float sensorLoad { get; private set; }
        public float sensorMechanicalTorque { get; private set; }
        public float sensorElectricalPower { get; private set; }   // W

        const float MinAngularVelocity = 10f;   // rad/s below which the drive torque stops growing

        // Drive torque from the power at the shaft's speed; brake pressure regenerates against the rotation.
        internal override void Step(float dt)
        {
            sensorRpm = base.Rpm();
            float w = sensorRpm * RpmToRad;
            float throttle = Mathf.Clamp01(throttleInput);
            float drive = Mathf.Abs(sensorRpm) >= settings.maxRpm ? 0f
                : throttle * Mathf.Clamp(gearInput, -1, 1) * Mathf.Max(settings.maxPower, 0f) * 1000f / Mathf.Max(Mathf.Abs(w), MinAngularVelocity);
            float regen = 0f;
            if (brakePressure > 0f && Mathf.Abs(w) > 0.1f)
            {
                float limit = Mathf.Min(Mathf.Abs(settings.minTorque), Mathf.Abs(settings.minPower) * 1000f / Mathf.Abs(w));
                regen = -Mathf.Sign(w) * Mathf.Min(brakePressure * settings.brakeGain, limit);
            }
            sensorMechanicalTorque = drive + regen;
            sensorElectricalPower = sensorMechanicalTorque * w;
            sensorLoad = regen != 0f ? -Mathf.Abs(regen) / Mathf.Max(Mathf.Abs(settings.minTorque), 1f) : throttle * Mathf.Abs(Mathf.Clamp(gearInput, -1, 1));
        }

        internal override float ShaftTorque() => sensorMechanicalTorque;
    }

    public class Gearbox : Block
    {
        public enum AutomaticGear { M, P, R, N, D, D1, D2, D3, D4, D5, D6, D7 }

        public class Settings
        {
            public float automaticGearUpRevs = 2000f;
            public float automaticGearDownRevs = 1200f;
            public float[] forwardGearRatios = { 4.5f, 2.8f, 1.8f, 1.3f, 1.0f, 0.8f };
            public float finalDriveRatio = 3.5f;
        }

        public Settings settings = new Settings();
        public bool bypassAutoShift;

        internal AutomaticGear mode;
        internal int gear;

        // The gear mode and manual gear that are set on the Input channel are the ones engaged:
        // P and N hold no gear, R the reverse gear, M the manual gear; D shifts through the forward gears (D1 ... D7
        // up to that gear) by the rpm that the wheels give the engine in the gear engaged, up past automaticGearUpRevs
        // and down below automaticGearDownRevs.
        internal void Select(int[] input, VehicleBase vehicle = null)
        {
            mode = (AutomaticGear)Mathf.Clamp(input[InputData.AutomaticGear], 0, (int)AutomaticGear.D7);
            switch (mode)
            {
                case AutomaticGear.M: gear = input[InputData.ManualGear]; break;
                case AutomaticGear.P:
                case AutomaticGear.N: gear = 0; break;
                case AutomaticGear.R: gear = -1; break;
                default:
                    int top = Mathf.Max(1, settings.forwardGearRatios.Length);
                    if (mode > AutomaticGear.D) top = Mathf.Min(top, mode - AutomaticGear.D);
                    gear = Mathf.Clamp(gear, 1, top);
                    if (vehicle != null && !bypassAutoShift) AutoShift(vehicle, top);
                    break;
            }
        }

        void AutoShift(VehicleBase vehicle, int top)
        {
            if (vehicle.wheelCount == 0 || settings.forwardGearRatios.Length == 0) return;
            float wheelRpm = Mathf.Abs(vehicle.speed) / Mathf.Max(vehicle.wheels[0].ext.radius, 0.01f) / RpmToRad;
            float rpm = wheelRpm * settings.forwardGearRatios[gear - 1] * settings.finalDriveRatio;
            if (rpm > settings.automaticGearUpRevs && gear < top) gear++;
            else if (rpm < settings.automaticGearDownRevs && gear > 1) gear--;
        }
    }

    public class Gear : Block
    {
        public float ratio = 1f;

        internal override float ShaftTorque() => base.ShaftTorque() * ratio;
        internal override float Rpm() => base.Rpm() * ratio;
    }

    /// <summary>
    /// powerStiffness and coastStiffness are never read. Torque splits evenly among the outputs and
    /// rpm is their plain average, so nothing locks as in a viscous differential.
    /// </summary>
    public class Differential : Block
    {
        public enum Type { Viscous }

        public class Settings
        {
            public Type type;
            public float powerStiffness = 0.5f;
            public float coastStiffness = 0.5f;
            public float gearRatio = 1f;
        }

        public Settings settings = new Settings();

        internal override float ShaftTorque() => base.ShaftTorque() * settings.gearRatio;
        internal override float Rpm() => base.Rpm() * settings.gearRatio;
    }

    // A brake on a shaft; torque passes through it.
    public class Brake : Block
    {
        public float brakeRatio;
        public float maxTorque;
    }

    public class Wheel : Block
    {
        public class Extension
        {
            public float radius = 0.5f;
        }

        public TireFriction tireFriction = new TireFriction();
        public Extension ext = new Extension();
        public float mass = 20f;

        internal float brakeTorque;
        internal float angularVelocity;   // rad/s

        public void AddBrakeTorque(float torque) => brakeTorque += Mathf.Max(torque, 0f);

        internal float DriveTorque() => input != null ? input.OutputTorque() : 0f;
        internal override float Rpm() => angularVelocity / RpmToRad;
    }

    public class Retarder
    {
        public enum Curve { Simple }

        public class Settings
        {
            public int levels = 5;
            public Curve curve;
            public float maxTorque = 5000f;
        }
    }

    public class Brakes
    {
        public class Settings
        {
            public float maxBrakeTorque = 3000f;   // per wheel
            public float handbrakeTorque = 3000f;  // per rear wheel
            public float brakeBias = 0.5f;         // share of the front wheels
        }
    }

    public class SpeedControl
    {
        public class Settings
        {
            public bool speedLimiter;
            public float speedLimit;   // m/s
        }
    }

    // Holds the steering input and the wheels it turns: each to its ratio of maxSteerAngle at full input (no Ackermann
    // geometry in the stand-in); the vehicle turns its body by its steered wheels.
    public class Steering
    {
        public enum SteeringMode { Steerable }

        public class Settings { public float maxSteerAngle = 35f; }

        public Settings settings = new Settings();
        public float steerInput;

        readonly List<(VehicleBase.WheelState, float)> steered = new List<(VehicleBase.WheelState, float)>();

        public void AddWheel(VehicleBase.WheelState wheelState, Vector3 localPosition, SteeringMode mode, float ratio)
        {
            wheelState.steerable = true;
            steered.Add((wheelState, ratio));
        }

        public void DoUpdate()
        {
            steerInput = Mathf.Clamp(steerInput, -1f, 1f);
            foreach (var (wheelState, ratio) in steered) wheelState.steerAngle = steerInput * ratio * settings.maxSteerAngle;
        }
    }

    public class TireFriction
    {
        public enum Model { Flat }

        public class Settings
        {
            public float adherentFriction = 1f;
        }

        public Model model;
        public Settings settings = new Settings();
    }
}
