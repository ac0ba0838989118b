// Stands in for Vehicle Physics Pro: the vehicle controllers, driven from the Input channel of the data bus.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VehiclePhysics
{
    // The drive of the stand-in's controllers: an engine run by the key and throttle, whose power pushes the body in the
    // engaged gear (P = torque·ω, so the force is power over speed) and whose friction brakes it with the throttle released.
    internal class Drivetrain
    {
        public readonly Engine engine = new Engine();
        public readonly Gearbox gearbox = new Gearbox();
        public float retarderTorque;

        const float MinDriveSpeed = 1f;   // m/s; below it the force stays that of this speed

        public void Run(VehicleBase vehicle, int[] input, int gear, float throttle, float speedLimit, out float drive, out float brake)
        {
            engine.ignitionInput = input[InputData.Key];
            engine.throttleInput = throttle;
            engine.Step(Time.fixedDeltaTime);
            drive = brake = 0f;
            if (gear == 0 || !engine.sensorWorking) return;
            // The gear's ratio never enters this force: at a given engine power every gear pushes
            // the body alike, and the gear only gives its sign and whether there is drive at all.
            // In Vehicle Physics Pro, by contrast, the engine's torque reaches the wheels through
            // the gearbox and differential, multiplied by their ratios.
            float force = engine.sensorPower * 1000f / Mathf.Max(Mathf.Abs(vehicle.speed), MinDriveSpeed);
            if (force < 0f) { brake = -force; return; }
            drive = Mathf.Sign(gear) * force;
            if (speedLimit > 0f && Mathf.Abs(vehicle.speed) >= speedLimit && Mathf.Sign(vehicle.speed) == Mathf.Sign(drive)) drive = 0f;
        }

        public void Write(VehicleBase vehicle)
        {
            int[] o = vehicle.data.Get(Channel.Vehicle);
            o[VehicleData.Speed] = (int)(vehicle.speed * 1000f);
            o[VehicleData.EngineRpm] = (int)(engine.sensorRpm * 1000f);
            o[VehicleData.EngineStalled] = engine.sensorStalled ? 1 : 0;
            o[VehicleData.EngineWorking] = engine.sensorWorking ? 1 : 0;
            o[VehicleData.EngineStarting] = engine.sensorStarting ? 1 : 0;
            o[VehicleData.EngineLimiter] = engine.sensorRpmLimiter ? 1 : 0;
            o[VehicleData.EngineLoad] = (int)(engine.sensorLoad * 1000f);
            o[VehicleData.EngineTorque] = (int)(engine.sensorFlywheelTorque * 1000f);
            o[VehicleData.EnginePower] = (int)(engine.sensorPower * 1000f);
            o[VehicleData.EngineFuelRate] = (int)(engine.sensorFuelRate * 1000f);
            o[VehicleData.GearboxGear] = gearbox.gear;
            o[VehicleData.GearboxMode] = (int)gearbox.mode;
            o[VehicleData.RetarderTorque] = (int)(retarderTorque * 1000f);
        }

        // Service brake ratios on the front (first axle) and rear wheels, handbrake and retarder on the rear ones.
        public static void Brake(VehicleBase vehicle, float front, float rear, Brakes.Settings brakes, float handbrake, float retarderTorque)
        {
            int n = vehicle.wheelCount, frontCount = n >= 4 ? 2 : n / 2;
            for (int i = 0; i < n; i++)
            {
                float torque = i < frontCount
                    ? Mathf.Clamp01(front) * brakes.maxBrakeTorque * 2f * brakes.brakeBias
                    : Mathf.Clamp01(rear) * brakes.maxBrakeTorque * 2f * (1f - brakes.brakeBias)
                      + Mathf.Clamp01(handbrake) * brakes.handbrakeTorque + retarderTorque / Mathf.Max(1, n - frontCount);
                vehicle.wheels[i].AddBrakeTorque(torque);
            }
        }
    }

    public class VPVehicleController : VehicleBase
    {
        [Serializable]
        public class Axle
        {
            public VPWheelCollider leftWheel;
            public VPWheelCollider rightWheel;
        }

        public Axle[] axles = new Axle[0];   // when empty, the VPWheelCollider children paired front to back
        public Engine.Settings engine = new Engine.Settings();
        public Gearbox.Settings gearbox = new Gearbox.Settings();
        public Retarder.Settings retarder = new Retarder.Settings();
        public Brakes.Settings brakes = new Brakes.Settings();
        public SpeedControl.Settings speedControl = new SpeedControl.Settings();
        public TireFriction tireFriction = new TireFriction();
        public bool inhibitBrakeInputs;

        readonly Drivetrain drivetrain = new Drivetrain();
        float frontBrakeRatio, rearBrakeRatio;

        public void AddFrontBrakeRatio(float ratio) => frontBrakeRatio += ratio;
        public void AddRearBrakeRatio(float ratio) => rearBrakeRatio += ratio;

        protected override void OnInitialize()
        {
            if (axles == null || axles.Length == 0)
            {
                var found = GetComponentsInChildren<VPWheelCollider>(true);
                axles = new Axle[found.Length / 2];
                for (int i = 0; i < axles.Length; i++) axles[i] = new Axle { leftWheel = found[2 * i], rightWheel = found[2 * i + 1] };
            }
            var cols = new List<VPWheelCollider>();
            foreach (var a in axles) { cols.Add(a.leftWheel); cols.Add(a.rightWheel); }
            SetWheelsFromColliders(cols);
            foreach (var w in wheels) w.tireFriction = tireFriction;
            SteerFirstAxle();
        }

        protected override void DoUpdateBlocks()
        {
            int[] input = data.Get(Channel.Input);
            Steer(input);
            drivetrain.engine.settings = engine;
            drivetrain.gearbox.settings = gearbox;
            drivetrain.gearbox.Select(input, this);
            float limit = speedControl.speedLimiter ? speedControl.speedLimit : 0f;
            drivetrain.Run(this, input, drivetrain.gearbox.gear, input[InputData.Throttle] / 10000f, limit, out driveForce, out brakeForce);

            drivetrain.retarderTorque = retarder.levels > 0 ? Mathf.Clamp01(input[InputData.Retarder] / (float)retarder.levels) * retarder.maxTorque : 0f;
            float brake = inhibitBrakeInputs ? 0f : input[InputData.Brake] / 10000f;
            float handbrake = inhibitBrakeInputs ? 0f : input[InputData.Handbrake] / 10000f;
            Drivetrain.Brake(this, brake + frontBrakeRatio, brake + rearBrakeRatio, brakes, handbrake, drivetrain.retarderTorque);
            frontBrakeRatio = rearBrakeRatio = 0f;
        }

        protected override void DoUpdateData() => drivetrain.Write(this);

        public override int GetAxleCount() => axles.Length;

        public override object GetInternalObject(Type type)
        {
            if (type == typeof(Engine)) return drivetrain.engine;
            if (type == typeof(Gearbox)) return drivetrain.gearbox;
            if (type == typeof(Engine.Settings)) return engine;
            if (type == typeof(Gearbox.Settings)) return gearbox;
            return null;
        }
    }

    // A motorbike: first wheel the front one, which the handlebar (the steer input) turns up to maxSteerAngle. It drives
    // as the vehicle controller does, through the drive train's engine and gearbox, with none while the clutch lever is
    // pulled; the brake input works the front brake, the handbrake input the rear one. Riding, the steered front wheel
    // turns the body at v·tan(steer)/wheelbase, and the body leans into the curve at atan(v·turn rate/g).
    public class VPTwoWheelController : VehicleBase
    {
        public Engine.Settings engine = new Engine.Settings();
        public Brakes.Settings brakes = new Brakes.Settings();
        public TireFriction tireFriction = new TireFriction();
        public float maxSteerAngle = 30f;
        public float leftBrakeTorque;
        public float rightBrakeTorque;

        readonly Drivetrain drivetrain = new Drivetrain();

        protected override void OnInitialize()
        {
            SetWheelsFromColliders(GetComponentsInChildren<VPWheelCollider>(true));
            foreach (var w in wheels) w.tireFriction = tireFriction;
        }

        protected override void DoUpdateBlocks()
        {
            int[] input = data.Get(Channel.Input);
            drivetrain.engine.settings = engine;
            drivetrain.gearbox.Select(input);
            int gear = input[InputData.Clutch] > 5000 ? 0 : drivetrain.gearbox.gear;
            drivetrain.Run(this, input, gear, input[InputData.Throttle] / 10000f, 0f, out driveForce, out brakeForce);
            for (int i = 0; i < wheelCount; i++)
                wheels[i].AddBrakeTorque(i == 0 ? input[InputData.Brake] / 10000f * brakes.maxBrakeTorque : input[InputData.Handbrake] / 10000f * brakes.handbrakeTorque);
            if (wheelCount >= 2) Steer(Mathf.Clamp(input[InputData.Steer] / 10000f, -1f, 1f) * maxSteerAngle);
        }

        void Steer(float angle)
        {
            // The body's heading and lean are written straight into the transform each step, with
            // no forces, roll inertia or tire grip behind them. Vehicle Physics Pro instead moves
            // a vehicle's rigidbody through the forces at its wheels.
            wheelState[0].wheelCol.transform.localRotation = Quaternion.Euler(0f, angle, 0f);
            float wheelbase = Mathf.Max(Mathf.Abs(GetWheelLocalPosition(wheelState[0].wheelCol).z - GetWheelLocalPosition(wheelState[1].wheelCol).z), 0.1f);
            float turnRate = speed * Mathf.Tan(angle * Mathf.Deg2Rad) / wheelbase;
            float lean = Mathf.Atan(speed * turnRate / -Physics.gravity.y) * Mathf.Rad2Deg;
            Vector3 forward = transform.forward;
            float heading = Mathf.Atan2(forward.x, forward.z) * Mathf.Rad2Deg + turnRate * Mathf.Rad2Deg * Time.fixedDeltaTime;
            transform.rotation = Quaternion.Euler(0f, heading, -lean);
        }

        protected override void DoUpdateData() => drivetrain.Write(this);

        public override int GetAxleCount() => wheelCount;
        public override int GetWheelIndex(int axle, WheelPos position = WheelPos.Default) => axle < wheelCount ? axle : -1;
        public override int GetWheelsInAxle(int axle) => axle < wheelCount ? 1 : 0;

        public override object GetInternalObject(Type type)
        {
            if (type == typeof(Engine)) return drivetrain.engine;
            if (type == typeof(Gearbox)) return drivetrain.gearbox;
            return null;
        }
    }
}

namespace VehiclePhysics.Specialized
{
    // Input channel entries of the diesel-electric dump truck.
    public static class eInputs
    {
        public const int iThrottle = InputData.Throttle;
        public const int iRetarder = 2;
        public const int iParkingBrake = 3;
        public const int iBrakePedal = 4;
    }

    // Diesel-electric dump truck: gear on the Input channel's gear entry (-1 reverse), service brakes on the pedal,
    // parking and load-dump brakes on the rear wheels, speed limits, cruise control and automatic retarder speed.
    public class VPDieselElectricController : VehicleBase
    {
        public enum AutoSpeedMode { Off, Cruise, Retarder }
        public enum SimulationDataOutput { RetarderTorque = VehicleData.RetarderTorque }
        public enum SimulationDataOptional { Gear = 0 }

        public float frontServiceBrakeTorque = 100000f;
        public float rearServiceBrakeTorque = 200000f;
        public float maxServiceToRetarderInput = 0.5f;
        public bool parkingBrakeSwitch;
        public bool loadDumpBrakeSwitch;
        public bool forwardSpeedLimit;
        public float forwardSpeedLimitKph = 64f;
        public float reverseSpeedLimitKph = 13f;
        public AutoSpeedMode autoSpeedMode;
        public float cruiseControlSpeedKph = 10f;
        public float autoRetarderSpeedKph = 10f;

        readonly Drivetrain drivetrain = new Drivetrain();
        int gear;

        protected override void OnInitialize()
        {
            SetWheelsFromColliders(GetComponentsInChildren<VPWheelCollider>(true));
            SteerFirstAxle();
        }

        protected override void DoUpdateBlocks()
        {
            int[] input = data.Get(Channel.Input);
            Steer(input);
            gear = input[(int)VehiclePhysicsCodes.Gear];
            float kph = speed * 3.6f;
            float throttle = input[eInputs.iThrottle] / 10000f;
            float retarder = input[eInputs.iRetarder] / 10000f;
            if (autoSpeedMode == AutoSpeedMode.Cruise && gear > 0 && kph < cruiseControlSpeedKph) throttle = 1f;
            if (autoSpeedMode == AutoSpeedMode.Retarder && kph > autoRetarderSpeedKph) retarder = 1f;
            if (gear < 0 && reverseSpeedLimitKph <= 0f) throttle = 0f;

            float limit = gear > 0 ? (forwardSpeedLimit ? forwardSpeedLimitKph / 3.6f : 0f) : reverseSpeedLimitKph / 3.6f;
            drivetrain.gearbox.gear = gear;
            drivetrain.gearbox.mode = gear > 0 ? Gearbox.AutomaticGear.D : gear < 0 ? Gearbox.AutomaticGear.R : Gearbox.AutomaticGear.N;
            drivetrain.Run(this, input, gear, throttle, limit, out driveForce, out brakeForce);

            float service = input[eInputs.iBrakePedal] / 10000f;
            bool parking = parkingBrakeSwitch || input[eInputs.iParkingBrake] > 0;
            float rear = Mathf.Max(service, parking || loadDumpBrakeSwitch ? 1f : 0f);
            drivetrain.retarderTorque = Mathf.Clamp01(retarder) * rearServiceBrakeTorque;   // the retarder brakes up to the rear service brakes
            int n = wheelCount, front = n >= 4 ? 2 : n / 2;
            for (int i = 0; i < n; i++)
                wheels[i].AddBrakeTorque(i < front ? service * frontServiceBrakeTorque / front
                    : (rear * rearServiceBrakeTorque + drivetrain.retarderTorque) / (n - front));
        }

        protected override void DoUpdateData()
        {
            drivetrain.Write(this);
            data.Set(Channel.Optional, (int)SimulationDataOptional.Gear, gear);
        }

        public override object GetInternalObject(Type type) => type == typeof(Engine) ? drivetrain.engine : null;
    }

    // Battery-electric vehicle: an electric motor on all the wheels, switched on and off by the key.
    public class VPElectricVehicleController : VehicleBase
    {
        readonly ElectricMotor motor = new ElectricMotor();
        readonly Gearbox gearbox = new Gearbox();
        readonly Brakes.Settings brakes = new Brakes.Settings();
        bool on;

        protected override void OnInitialize()
        {
            SetWheelsFromColliders(GetComponentsInChildren<VPWheelCollider>(true));
            foreach (var w in wheels) Block.Connect(w, motor, 0);
            SteerFirstAxle();
        }

        protected override void DoUpdateBlocks()
        {
            int[] input = data.Get(Channel.Input);
            Steer(input);
            if (input[InputData.Key] != 0) on = input[InputData.Key] > 0;
            gearbox.Select(input);
            motor.gearInput = on ? Math.Sign(gearbox.gear) : 0;
            motor.throttleInput = input[InputData.Throttle] / 10000f;
            float brake = input[InputData.Brake] / 10000f;
            Drivetrain.Brake(this, brake, brake, brakes, input[InputData.Handbrake] / 10000f, 0f);
        }

        protected override void DoUpdateData()
        {
            int[] o = data.Get(Channel.Vehicle);
            o[VehicleData.Speed] = (int)(speed * 1000f);
            o[VehicleData.EngineRpm] = (int)(motor.sensorRpm * 1000f);
            o[VehicleData.EngineWorking] = on ? 1 : 0;
            o[VehicleData.EngineLoad] = (int)(motor.sensorLoad * 1000f);
            o[VehicleData.EngineTorque] = (int)(motor.sensorMechanicalTorque * 1000f);
            o[VehicleData.EnginePower] = (int)(motor.sensorElectricalPower);
            o[VehicleData.GearboxGear] = gearbox.gear;
            o[VehicleData.GearboxMode] = (int)gearbox.mode;
        }

        public override object GetInternalObject(Type type) => type == typeof(ElectricMotor) ? motor : type == typeof(Gearbox) ? gearbox : null;
    }

    // Bulldozer: the vehicle controller on the standard Input channel (key, throttle, gear mode, brake).
    public class VPBulldozerController : VPVehicleController { }

    public class VPMotorcycleController : VPTwoWheelController { }
}
