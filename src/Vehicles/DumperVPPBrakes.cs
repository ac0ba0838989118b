/*
 * Tracks a simulated brake-oil temperature for a dumper built on the VehiclePhysics library, and
 * passes driver brake requests to the vehicle's data bus and its DumperExtendedControl component.
 * InjectDependencies caches the vehicle, the extended control, the cargo, the inclinometer, the
 * engine and the sensor components, then sets the init flag. Init derives its thresholds from the
 * brakesParameters asset. Once init is set, each OnUpdate multiplies heating factors for brake
 * use, load, slope, rear-brake effectiveness and speed, then subtracts RPM-based cooling. It
 * raises onHighBrakeTemperature or onNormalBrakeTemperature when the temperature crosses the high
 * threshold. The Set methods store each input so the read-only properties can report it back.
 */
using System;
using UnityEngine;
using VehiclePhysics;
using VehicleDynamics.ComponentBasedModel;
using VehicleDynamics.Sensor;

namespace VehicleDynamics
{
    [Serializable]
    public class DumperVPPBrakes : BaseVehicleComponent, IDumperBrakes
    {
        private VehiclePhysics.VehicleBase _vehicle;
        private VehiclePhysics.Specialized.DumperExtendedControl _dumperExtendedControl;
        private InclinometerComponent _inclinometerComponent;
        private EngineVPPComponent _engineVPPComponent;
        private VehiclePhysics.Utility.VariableCargo _variableCargo;
        private ISensorController _sensorController;

        [SerializeField] private DumperBrakesParametersScriptableObject brakesParameters;
        [SerializeField] private AnimationCurve curveMinSpeedPerNInclinationToApplyBrakes;
        
        [HideInInspector] public float brakesOilTemperature;
        [HideInInspector] public float previousBrakesOilTemperature;
        [HideInInspector] public float heatingValue;
        [HideInInspector] public float coolingValue;
        [HideInInspector] public float pitchAngle;
        [HideInInspector] public float inclinationPercent;
        [HideInInspector] public float pitchAngleSin;
        [HideInInspector] public float finalRetarder;
        [HideInInspector] public float desireBrake;
        
        /// <summary>
        /// Top of the 0..1 range used by BrakeOilTempNorm. Init sets it to tempCritical plus 15%,
        /// so a tempCritical of 100 gives 115.
        /// </summary>
        private float brakesOilTempMax; //Final temperature
        /// <summary>
        /// Sine of minSlopeToHeatinBrakes, which GetInclinationFactor subtracts from the pitch
        /// sine; a 5 degree minimum gives about 0.087.
        /// </summary>
        private float inclintionOffset;
        /// <summary>
        /// Set only by InjectDependencies. OnUpdate skips the temperature step until then, because
        /// the cached component references are still null.
        /// </summary>
        private bool init;
        
        private float _effectiveness;
        private bool _isBlocked;
        private bool _frontBrakesEnabled;
        private bool _autoRetarderModeEnabled;
        private float _brakeHeatingCoeff;
        private float _brakeCoolingCoeff;
        
        private float _emergencyBrakeInput;
        private float _retarderBrakeInput;
        private float _serviceBrakeInput;
        /// <summary>
        /// Threshold for the crossing events, one unit below tempCritical (99 when tempCritical is
        /// 100).
        /// </summary>
        private float _highTemperature;

        private bool _engineBrake;


        public bool AutoRetarderStatus => _autoRetarderModeEnabled;

        public bool IsBlocked => _isBlocked;

        public float BrakeHeatingCoeff
        {
            get => _brakeHeatingCoeff;
            set => _brakeHeatingCoeff = value;
        }

        public event Action onHighBrakeTemperature;
        public event Action onNormalBrakeTemperature;

        public float BrakeCoolingCoeff
        {
            get => _brakeCoolingCoeff;
            set => _brakeCoolingCoeff = value;
        }

        public float Effectiveness
        {
            get => _effectiveness;
            set => _effectiveness = value;
        }

        public bool FrontBrakesOn
        {
            get => _frontBrakesEnabled;
            set => EnableFrontBrakes(value);
        }

        public bool AutoRetarderMode
        {
            get => _autoRetarderModeEnabled;
            set => EnableAutoRetarderMode(value);
        }

        public bool EngineBrake
        {
            get => _engineBrake;
            set => EnableEngineBrake(value);
        }
        public bool AntiRollBackEnabled => false;

        public bool ParkingBrake { get; set; }
        public bool ParkingBrakeTestEnabled { get; set; }
        public bool LoadBrakeEnabled { get; set; }

        public float ARCSpeed => 0;
        
        public override void Init()
        {
            // Thresholds are computed once from the parameters asset, so edits to the asset after
            // Init do not reach these cached values.
            inclintionOffset = Mathf.Sin(brakesParameters.minSlopeToHeatinBrakes * Mathf.Deg2Rad);
            // Current and previous temperature both start at ambient, so the first crossing test
            // compares against ambient.
            brakesOilTemperature = previousBrakesOilTemperature = brakesParameters.atmosphereTemperature;
            var tmpOffset = brakesParameters.tempCritical * 0.15f;
            brakesOilTempMax = brakesParameters.tempCritical + tmpOffset; 
            // The coefficients are copied, so BrakeHeatingCoeff and BrakeCoolingCoeff can change
            // at run time without writing to the asset.
            _brakeHeatingCoeff = brakesParameters.brakeHeatingCoefficient;
            _brakeCoolingCoeff = brakesParameters.brakeCoolingCoefficient;
            _highTemperature = brakesParameters.tempCritical - 1f;
        }
        
        public override void InjectDependencies(IContainer container)
        {
            _vehicle = container.GetVehicleComponent<Vehicle>().VehicleBase;
            // DumperExtendedControl is looked up on the vehicle's own GameObject. VariableCargo is
            // also searched for in its children.
            _dumperExtendedControl = _vehicle.GetComponent<VehiclePhysics.Specialized.DumperExtendedControl>();
            _variableCargo = _vehicle.GetComponentInChildren<VehiclePhysics.Utility.VariableCargo>();
            _inclinometerComponent = container.GetVehicleComponent<InclinometerComponent>();
            _engineVPPComponent = container.GetVehicleComponent<EngineVPPComponent>();
            _sensorController = container.GetVehicleComponent<ISensorController>();
            init = true;
        }

        public override void OnUpdate()
        {
            if (!init) return;
            CalculateBrakeOilTemperature();
        }

        public float BrakeOilTemp => brakesOilTemperature;

        public float BrakeOilTempNorm => GetBrakeOilTempNormalized();

        public float RetarderBrake => _retarderBrakeInput;

        public float ServiceBrake => _serviceBrakeInput;

        public float EmergencyBrake => _emergencyBrakeInput;

        public float FrontBrake => 0;

        public float BrakeMec => 0;

        /// <summary>
        /// Service and emergency inputs are added and clamped to 0..1, so 0.6 and 0.7 report 1.
        /// </summary>
        public float RearBrake => Mathf.Clamp01(_serviceBrakeInput + _emergencyBrakeInput);

        
        public float NormalizedBrakeTorque { get; set; }

        public float NormalizedHandBrakeTorque { get; set; }

        public bool HandBrakeEngaged
        {
            get => ParkingBrake;
            set => SetParkingBrake(value);
        }

        public void SetEmergencyBrake(float ratio)
        {
            // The ratio is stored for EmergencyBrake and RearBrake. It is then converted with
            // Utils.Float2ODBII and written to the Brake slot of the input channel.
            _emergencyBrakeInput = ratio;
            int ratioOdb = Utils.Float2ODBII(ratio);
            _vehicle.data.Set(Channel.Input, InputData.Brake, ratioOdb);
        }

        public void SetServiceBrake(float ratio)
        {
            // While IsBlocked is true, the request becomes 1. Both the bus and ServiceBrake then
            // show full braking, and GetHeatingCoef moves into its red zone.
            ratio = IsBlocked ? 1:ratio;
            _serviceBrakeInput = ratio;
            int ratioOdb = Utils.Float2ODBII(ratio);
            _vehicle.data.Set(Channel.Input, 2, ratioOdb);
        }

        public void SetRetarderBrake(float ratio)
        {
            _retarderBrakeInput = ratio;
            // The retarder does not go through the data bus; it is written straight to
            // DumperExtendedControl.
            _dumperExtendedControl.retarderBrakeInput = ratio;
        }

        public void SetParkingBrake(bool enabled)
        {
            ParkingBrake = enabled;
        }

        private void SetHandbrake(float ratio)
        {
        }

        private void EnableFrontBrakes(bool enable)
        {
            _frontBrakesEnabled = enable;
            // The FrontBrakesOn setter lands here and keeps the local flag and the extended
            // control in step.
            _dumperExtendedControl.frontBrakesEnabled = enable;
        }

        private void EnableEngineBrake(bool enable)
        {
            _engineBrake = enable;
            _dumperExtendedControl.engineBrakeEnabled = _engineBrake;
        }

        private void EnableAutoRetarderMode(bool enable)
        {
            // The chained assignment sets the extended control's autoRetarderControl and the local
            // flag to the same value. The AutoRetarderMode setter reaches the control through this
            // method.
            _autoRetarderModeEnabled = _dumperExtendedControl.autoRetarderControl = enable;
        }

        public void SetBrakesTemp(float value)
        {
            // Replaces the temperature but leaves previousBrakesOilTemperature unchanged. A jump
            // across the high threshold therefore normally raises the matching event on the next
            // OnUpdate.
            brakesOilTemperature = value;
        }

        private void CalculateBrakeOilTemperature()
        {
            // Pitch values are kept in fields because GetInclinationFactor reads them instead of
            // taking arguments. inclinationPercent is tan(pitch) × 100, so 45 degrees gives 100.
            pitchAngle = _inclinometerComponent.Pitching;
            float angleRad = pitchAngle * Mathf.Deg2Rad;
            pitchAngleSin = Mathf.Sin(angleRad);
            inclinationPercent = Mathf.Tan(angleRad) * 100;
            
            // Heating is a product, so it is 0 whenever the speed or effectiveRearBrakes is 0. For
            // example, with a coefficient of 2, no load, a factor of 1 for slope, full rear brakes
            // and half speed, one step adds 1.
            heatingValue = GetHeatingCoef() *
                           GetLoadFactor() *
                           GetInclinationFactor() *
                           _dumperExtendedControl.effectiveRearBrakes*
                           _sensorController.SpeedNormalized;

            // There is no cooling at or below ambient. Above it, cooling scales with engine RPM.
            // Cooling is not clamped, so one step can end slightly below ambient, after which
            // cooling stops.
            if (brakesOilTemperature <= brakesParameters.atmosphereTemperature)
                coolingValue = 0;
            else
                coolingValue = _brakeCoolingCoeff * GetRPMCoolFactor();


            // Heating and cooling are applied once per call with no time-step factor, so both
            // values are amounts per update.
            brakesOilTemperature = brakesOilTemperature + heatingValue - coolingValue;

            // Each event fires only when the threshold is crossed between the previous update and
            // this one. Staying above it raises onHighBrakeTemperature once, not every frame.
            if (brakesOilTemperature >= _highTemperature && previousBrakesOilTemperature < _highTemperature)
            {
                onHighBrakeTemperature?.Invoke();
            }
            else if (brakesOilTemperature < _highTemperature && previousBrakesOilTemperature >= _highTemperature)
            {
                onNormalBrakeTemperature?.Invoke();
            }
            previousBrakesOilTemperature = brakesOilTemperature;

        }

        /// <summary>
        /// Linear in RPM: when RPM equals coolingRPMReference the factor is 1, and cooling equals
        /// BrakeCoolingCoeff.
        /// </summary>
        public float GetRPMCoolFactor() =>
            _engineVPPComponent.Rpm() / brakesParameters.coolingRPMReference;

        /// <summary>
        /// An empty body gives 1; each unit of load adds loadMultiplier.
        /// </summary>
        public float GetLoadFactor() =>
            1 + _variableCargo.load * brakesParameters.loadMultiplier;

        /// <summary>
        /// Reads the pitch values cached by the last CalculateBrakeOilTemperature call. With a 5
        /// degree minimum slope, a pitch of +10 gives about 1.086 × inclinationMultiplier and a
        /// level vehicle about 0.913 × inclinationMultiplier.
        /// </summary>
        public float GetInclinationFactor()
        {
            // A negative pitch steeper than the minimum slope returns a flat 1, and
            // inclinationMultiplier is not applied.
            if (pitchAngle < 0 && -pitchAngle > brakesParameters.minSlopeToHeatinBrakes) return 1f;
            return (1f + (pitchAngleSin - inclintionOffset)) * brakesParameters.inclinationMultiplier;
        }

        public float GetHeatingCoef()
        {
            // Service input above 0.8 applies brakeRedZonerMultiplier. An input of exactly 0.8
            // still heats at the base coefficient.
            if (_serviceBrakeInput <= 0.8)
                return _brakeHeatingCoeff;
            return _brakeHeatingCoeff * brakesParameters.brakeRedZonerMultiplier;
        }

        /// <summary>
        /// MathUtils.Scale maps the range 0..brakesOilTempMax onto 0..1. The range starts at 0, not
        /// at ambient.
        /// </summary>
        private float GetBrakeOilTempNormalized() => 
            MathUtils.Scale(BrakeOilTemp, 0, brakesOilTempMax, 0, 1) ;
        #region IVehicleBrakes
        public void SetBrakesInput(float ratio)
        {
            throw new NotImplementedException();
        }

        public void SetHandbrakeInput(float ratio)
        {
            throw new NotImplementedException();
        }

        public void SetFrontBrakeInput(float ratio)
        {
            throw new NotImplementedException();
        }

        public void SetRearBrakeInput(float ratio)
        {
            throw new NotImplementedException();
        }

        public void SetRetarderLevel(int value)
        {
            throw new NotImplementedException();
        }

        public void SetNextRetarderLevel()
        {
            throw new NotImplementedException();
        }

        public void SetPreviousRetarderLevel()
        {
            throw new NotImplementedException();
        }

        public void Block(object obj)
        {
            throw new NotImplementedException();
        }

        public void Unblock(object obj)
        {
            throw new NotImplementedException();
        }

        public void ForceUnblock()
        {
            throw new NotImplementedException();
        }

        public int RetarderLevel()
        {
            return 0;
        }

        public int RetarderTorque()
        {
            // Reads the retarder torque as the integer the vehicle stores in its output channel.
            return _vehicle.data.Get(Channel.Output, OutputData.RetarderTorque);
        }

        #endregion


        public void SetVehiclePhysics(VehiclePhysics.VehicleBase vehiclebase)
        {
           
        }

        public void SetAutoRetarderMode(bool enable)
        {
            
        }

        public void IncreaseARCSpeed()
        {
            
        }
        
        public void DecreaseARCSpeed()
        {
            
        }

        public void SetCurrentAutoRetarderSpeed()
        {
            
        }
        public void SetBrakeMec(float ratio)
        {
            
        }
    }
}
