/*
 * Drives the AGX traction constraints from a simulated powertrain. Each OnUpdate feeds clutch,
 * throttle and gear into powerTrain and steps it. It then turns the output torque into a target
 * speed and a force range for each TractionAxis controller, and writes the averaged axle speed
 * back as output RPM. InjectDependencies has to run before OnUpdate, because OnUpdate reads
 * _clutchSystem with no null check, and ignition reaches powerTrain only through the handler
 * subscribed there. Rabbit/turtle mode caps the target wheel speed. Most of the other members pass
 * engine, temperature and fuel values straight through to powerTrain.
 */
using UnityEngine;
using agx;
using VehicleDynamics.ComponentBasedModel;
using System;
using TellaDor.Services;
using UnityEngine.Serialization;

namespace VehicleDynamics.Input
{
    [Serializable]
    public class PowerTrainAGX : AlgoryxBaseVehicleComponent, IAGXSimplePowrTrainManager, IEngineExtended, IEngine, IComponent, IThrotle, IRabbitTurtleControlPrioritized, IRabbitTurtleControl, IStaticInfo
    {  
        [SerializeField]
        private PowerTrain powerTrain;

        [Header("Configuration")]
        [Tooltip("Max vehicle speed in km/h")]
        [SerializeField, FormerlySerializedAs("maxVehicleSpeed")] private float maxVehicleSpeed = 19;
        [Tooltip("Turtle speed in km/h")]
        public float maxVehicleTurtleSpeed = 6;
        [Tooltip("Driving wheels radius in m.")]
        public float wheelRadius = 0.35f;

        public float MaxFuelConsumption = 5;

        [Tooltip("Throttle applied when not pushing the throttle pedal")]
        public float IdleThrottle = 0.2f;

        /// <summary>
        /// The target wheel speed cap in rad/s. OnUpdate recomputes it from the current mode, and
        /// it stays 0 until the mode is Rabbit or Turtle.
        /// </summary>
        private float maxWheelRotationRads;
        /// <summary>
        /// These two ranges are reused every update, so OnUpdate does not allocate new native
        /// ranges.
        /// </summary>
        private RangeReal torqueRange = new RangeReal(0);
        private RangeReal torqueInternalLoss = new RangeReal(0);

        [Header("Inputs")]
        [Range(0, 1)]
        public float Throttle;
        [Range(0, 1)]
        public float ClutchEngaged;
        private IGearbox _gearBox;
        private RabbitTurtleControl.Mode mode;

        public System.Collections.Generic.List<AGXUnity.Constraint> TractionAxis;

        public int isEngaged => powerTrain.isEngaged;
        public float outputRpm => powerTrain.OutputRpm;

        [SerializeField] private float _selfAlignmentFactor = 1.0f;
        [SerializeField] private float _accelerationMSFactor = 1.0f;
        public Vector3 MaxAccelerationInfractionThreshold => _AccThresholdLimit;
        public int MaxSpeedInfractionLimit => _infractionSpeedLimit;
        public float SelfAlignmentTorqueFactor { get => _selfAlignmentFactor; set => _selfAlignmentFactor = value; }
        public float AccelerationMSFactor { get => _accelerationMSFactor; set => _accelerationMSFactor = value; }



        [Header("Static Info")]
        [SerializeField] private int _infractionSpeedLimit = default;
        [SerializeField] private Vector3 _AccThresholdLimit = default;

        public override void InjectDependencies(IContainer container)
        {
            _gearBox = container.GetVehicleComponent<IGearbox>();

            _ignitionController = container.GetVehicleComponent<IIgnitionController>();
            // Ignition key changes reach powerTrain only through this handler.
            _ignitionController.OnStatusChanged += OnIgnitionKeyStatusChange;
            _clutchSystem = container.GetVehicleComponent<IClutch>();
        }

        IIgnitionController _ignitionController;
        IFuelTank _fuelTank;


        IgnitionState _lastIgnitionState;
        private IClutch _clutchSystem;
        private bool _automaticRTMode;


        /// <summary>
        /// While the engine is running, any state other than Ignite clears the ignition command,
        /// and Off also disables ignition. While it is stopped, Off or On enables ignition, and
        /// Ignite or On sets the command. So On both enables ignition and asks for a start.
        /// </summary>
        void OnIgnitionKeyStatusChange(IgnitionState newState)
        {
            if (powerTrain.IsRunning)
            {
                if (newState != IgnitionState.Ignite)
                    powerTrain.IgnitionCmd = false;

                if (newState == IgnitionState.Off)
                    powerTrain.IgnitionEnabled = false;
            }
            else
            {
                if (newState == IgnitionState.Off || newState == IgnitionState.On)
                    powerTrain.IgnitionEnabled = true;

                if (newState == IgnitionState.Ignite || newState == IgnitionState.On)
                    powerTrain.IgnitionCmd = true;

            }
        }

        public override void OnUpdate()
        {
            // The clutch value comes from the clutch system; the serialized ClutchEngaged field is
            // not read here.
            powerTrain.ClutchEngaged = _clutchSystem.NormalizedClutch;

            //IdleThrottle
            var finalThrottle = Mathf.Lerp(IdleThrottle, 1f, Throttle);

            // Feed inputs
            powerTrain.Throttle = finalThrottle;

            if (_gearBox != null)
                powerTrain.gear = _gearBox.Gear() + _gearBox.ReverseGearCount;

            // Physics step
            powerTrain.OnUpdate();

            // Converts km/h to m/s and then divides by the radius to get rad/s. For example, 19 /
            // 3.6 / 0.35 ≈ 15.08 rad/s in rabbit mode, and 6 / 3.6 / 0.35 ≈ 4.76 rad/s in turtle
            // mode. Any other mode keeps the last value.
            switch (mode)
            {
                case RabbitTurtleControl.Mode.Turtle:
                    maxWheelRotationRads = maxVehicleTurtleSpeed / 3.6f / wheelRadius;
                    break;
                case RabbitTurtleControl.Mode.Rabbit:
                    maxWheelRotationRads = maxVehicleSpeed / 3.6f / wheelRadius;
                    break;
            }

            // Set the input torque
            if (powerTrain.OutputTorque < 0)
            {
                torqueRange.setLower(powerTrain.OutputTorque + powerTrain.internalLossTorque);
                torqueRange.setUpper(0);
            }
            else
            {
                torqueRange.setLower(0);
                torqueRange.setUpper(powerTrain.OutputTorque - powerTrain.internalLossTorque);
            }

            torqueInternalLoss.setLower(-powerTrain.internalLossTorque);
            torqueInternalLoss.setUpper(powerTrain.internalLossTorque);

            // Torque above the loss drives each axle toward a signed speed scaled by the final
            // throttle, for example 15.08 × 0.6 ≈ 9.05 rad/s. Otherwise each axle aims for 0 with
            // force capped at ±loss, so it acts as drag.
            if (Mathf.Abs(powerTrain.OutputTorque) > powerTrain.internalLossTorque)
            {
                for (int i = 0; i < TractionAxis.Count; i++)
                    TractionAxis[i].GetController<AGXUnity.TargetSpeedController>().Speed = Mathf.Sign(powerTrain.OutputTorque) * maxWheelRotationRads * finalThrottle;
                for (int i = 0; i < TractionAxis.Count; i++)
                    TractionAxis[i].GetController<AGXUnity.TargetSpeedController>().Native.setForceRange(torqueRange);
            }
            else
            {
                for (int i = 0; i < TractionAxis.Count; i++)
                    TractionAxis[i].GetController<AGXUnity.TargetSpeedController>().Speed = 0;
                for (int i = 0; i < TractionAxis.Count; i++)
                    TractionAxis[i].GetController<AGXUnity.TargetSpeedController>().Native.setForceRange(torqueInternalLoss);
            }
            // Get the RPMs

            float rot = 0;
            for (int i = 0; i < TractionAxis.Count; i++)
                rot += TractionAxis[i].GetCurrentSpeed();

            // Averages the axle speeds, rounds to 4 decimals, and converts rad/s to whole RPM. For
            // example, 10 rad/s × 60 / 2π ≈ 95.49, which floors to 95.
            rot = (float)Math.Round((rot / TractionAxis.Count), 4);
            powerTrain.OutputRpm = Mathf.Floor(rot * 60 / (2 * Mathf.PI));
        }

        /// <summary>
        /// Initializes every traction constraint, then lets each speed controller turn freely at
        /// zero speed and switches it on. Fuel flow is unblocked before the base initialization
        /// runs.
        /// </summary>
        protected override bool Initialize()
        {
            for (int i = 0; i < TractionAxis.Count; i++)
                TractionAxis[i].GetInitialized<AGXUnity.Constraint>();

            for (int i = 0; i < TractionAxis.Count; i++)
            {
                TractionAxis[i].GetController<AGXUnity.TargetSpeedController>().LockAtZeroSpeed = false;
                TractionAxis[i].GetController<AGXUnity.TargetSpeedController>().Enable = true;
            }

            BlockFuelFlow(false);

            return base.Initialize();
        }

        public float NormalizedThrotle
        {
            get => Throttle;
            set => Throttle = value;
        }

        public RabbitTurtleControl.Mode CurrentMode => mode;

        /// <summary>
        /// Slot 0 holds the automatic request and slot 1 the manual request. Turtle wins if either
        /// slot asks for it. For example, automatic Turtle followed by manual Rabbit stays Turtle
        /// until the automatic request changes.
        /// </summary>
        bool[] _rabbitTurtleStates = new bool[2];
        public void SetMode(RabbitTurtleControl.Mode newMode, bool automatic)
        {
            if (automatic)
                _rabbitTurtleStates[0] = newMode == RabbitTurtleControl.Mode.Turtle;
            else
                _rabbitTurtleStates[1] = newMode == RabbitTurtleControl.Mode.Turtle;

            if (_rabbitTurtleStates[0])
                mode = RabbitTurtleControl.Mode.Turtle;
            else
                mode = _rabbitTurtleStates[1] ? RabbitTurtleControl.Mode.Turtle : RabbitTurtleControl.Mode.Rabbit;
        }

        /// <summary>
        /// Sets the mode directly and leaves the two request slots unchanged, so the next
        /// two-argument call recomputes the mode from those slots.
        /// </summary>
        public void SetMode(RabbitTurtleControl.Mode newMode)
        {
            mode = newMode;
        }

        public float GetEngineFuelRate()
        {
            // The raw fuel rate is scaled by the current fuel ratio set through SetFuelRatio.
            return powerTrain.getFuelRate() * powerTrain.FuelRatio;
        }
        public void BlockFuelFlow(bool isBlocked)
        {
            powerTrain.BlockFuelFlow(isBlocked);
        }
        public void SetFuelRatio(float ratio)
        {
            powerTrain.SetFuelRatio(ratio);
        }

        public float Rpm()
        {
            return powerTrain.EngineRpm;
        }

        public float NormalizedEngineVibration => powerTrain.normalizedVibration;

        /// <summary>
        /// The ignition vibration is reported as a constant 0.
        /// </summary>
        public float NormalizedIgnitionVibration => 0.0f;

        public float engineTemperature { get => powerTrain.engineTemperature; set => powerTrain.engineTemperature = value; }
        public float minEngineTemperature => powerTrain.minEngineTemperature;
        public float maxEngineTemperature => powerTrain.maxEngineTemperature;

        public float hydraulicOilTemperature { get => powerTrain.hydraulicOilTemperature; set => powerTrain.hydraulicOilTemperature = value; }
        public float minHydraulicOilTemperature => powerTrain.minHydraulicOilTemperature;
        public float maxHydraulicOilTemperature => powerTrain.maxHydraulicOilTemperature;
        public float defLiquidLevel => powerTrain.defLiquidLvl;

        public float transmissionOilTemperature { get => powerTrain.transmissionOilTemperature; set => powerTrain.transmissionOilTemperature = value; }
        public float minTransmissionOilTemperature => powerTrain.minTransmissionOilTemperature;
        public float maxTransmissionOilTemperature => powerTrain.maxTransmissionOilTemperature;

        public float refrigerantTemperature => powerTrain.refrigerantTemperature;

        public bool PowerTrainEnabled { get => powerTrain.PowerTrainEnabled; set => powerTrain.PowerTrainEnabled = value; }

        public float IdleRpm => powerTrain.IdleRPM;

        /// <summary>
        /// The minimum RPM reports the same value as the idle RPM.
        /// </summary>
        public float MinRpm => powerTrain.IdleRPM;

        public float MaxRpm => powerTrain.MaxRPM;

        public float Torque()
        {
            return powerTrain.EngineTorque;
        }

        /// <summary>
        /// Power, IsStalled and EngineLoad return fixed values and do not read powerTrain.
        /// </summary>
        public float Power() => 0;
        public bool IsStalled() => false;

        public bool IsWorking() => powerTrain.IsRunning;
        public float EngineLoad() => 0;
        public bool CanStall { get; set; }
        /// <summary>
        /// Writing MaxSpeed changes the rabbit-mode cap used in OnUpdate from the next update on.
        /// </summary>
        public float MaxSpeed { get => maxVehicleSpeed; set => maxVehicleSpeed = value; }
    }
}
