/*
 * Computes the dumper's braking demand and a simulated brake oil temperature, then pushes the
 * brake, front-brake and hand-brake states to DumperDrivetrain. Inputs arrive through
 * SetServiceBrake, SetRetarderBrake, SetEmergencyBrake and SetParkingBrake. Each UpdateBrakeCalc
 * pass derives the auto-retarder value from gearbox RPM. It combines that value with the manual
 * retarder and the pedal into an applied brake scaled by temperature effectiveness, heats or cools
 * the oil from that result, and sets the front brakes. Init must run first: in scenes named with
 * "test_scene", Start calls Init and Unity's Update drives the calculation; elsewhere OnUpdate
 * drives it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using VehicleDynamics.AGX;
using VehicleDynamics.ComponentBasedModel;

namespace VehicleDynamics.AGX
{
    /// <summary>
    /// Component to manage the diferents involved in the dumper brakes
    /// </summary>
    [Serializable]
    public class DumperBrakes : BaseVehicleComponent, IDumperBrakes
    {
        /// <summary>
        /// Supplies the thresholds, coefficients and temperatures that every calculation below
        /// reads; it must be assigned before Init.
        /// </summary>
        [SerializeField]
        DumperBrakesParametersScriptableObject brakesParameters;

        [SerializeField]
        public DumperDrivetrain dumperDriveTrain;

        [SerializeField]
        public DumperGearBox dumperGearBox;

        [SerializeField] DumperSuspensionController suspension;
        [SerializeField] BucketManager bucketManager;

        /// <summary>
        /// The hidden public fields hold each pass's intermediate and final results.
        /// </summary>
        [HideInInspector]
        public float pitchAngle;

        [HideInInspector]
        public float inclinationPercent;

        [HideInInspector]
        public float manualRetarder;

        [HideInInspector]
        public float brakesOilTemperature;

        [HideInInspector]
        public float brakePedalInput;

        [HideInInspector]
        public float brakeApplied;

        [HideInInspector]
        public float finalRetarder;

        [HideInInspector]
        public float desireBrake;

        [HideInInspector]
        public float pitchAngleSin;

        [HideInInspector]
        public float heatingValue;

        [HideInInspector]
        public float coolingValue;

        private float handbreakeInput;

        [HideInInspector]
        public float ARCValue;

        private bool isOnTestScene;
        
        private bool emergencyBrakesOn;
        /// <summary>
        /// Added to the drivetrain brake only while EngineBrake is true.
        /// </summary>
        private float brakeEngineForce = 0.2f;

        private float emergencyBrakeValue;

        private bool fronBrakeActivated;
        
        /// <summary>
        /// Set in Init to 115% of tempCritical and used as the top of the normalized scale: with
        /// tempCritical 100 the maximum is 115.
        /// </summary>
        private float brakesOilTempMax;

        /// <summary>
        /// Evaluated at the slope tangent (inclinationPercent / 100) to give the speed a light
        /// brake demand must exceed before it is applied.
        /// </summary>
        [SerializeField] AnimationCurve curveMinSpeedPerNInclinationToApplyBrakes;
        
        public List<BrakeAGX> brakesList;

        /// <summary>
        /// Sine of the minimum heating slope, computed in Init and subtracted in
        /// GetInclinationFactor.
        /// </summary>
        private float inclintionOffset;

        #region IVehicleBrakes
        public float FrontBrake { get; }

        public float RearBrake { get; }

        public bool IsBlocked { get; }

        public bool AutoRetarderMode { get; set; }

        public bool AntiRollBackEnabled => false;

        public bool EngineBrake { get; set; }

        public bool ParkingBrake { get; set; }

        public float Effectiveness { get; set; }

        public bool FrontBrakesOn { get; set; }
        

        public float BrakeOilTemp => brakesOilTemperature;

        public float BrakeOilTempNorm => GetBrakeOilTempNormalized();

        public float RetarderBrake  => manualRetarder;

        public float ServiceBrake => brakePedalInput;

        public float EmergencyBrake => emergencyBrakeValue;

        public float BrakeMec => 0;

        public bool AutoRetarderStatus => false;
        public float NormalizedBrakeTorque { get; set; }
        public float NormalizedHandBrakeTorque { get; set; }
        public bool HandBrakeEngaged { get; set; }
        public bool LoadBrakeEnabled { get; set; }

        public void Block(object obj) { }
        public void Unblock(object obj) { }
        public void ForceUnblock() { }

        #region Events
        public event Action onHighBrakeTemperature;
        public event Action onNormalBrakeTemperature;
        #endregion

        #endregion

        #region IAutoRetarder

        public float ARCSpeed => 0;
        #endregion

        public void Start()
        {
            isOnTestScene = SceneManager.GetActiveScene().name.Contains("test_scene");

            if (isOnTestScene)
            {
                Init();
            }
        }

        /// <summary>
        /// Resets the mode flags, starts the oil at atmosphereTemperature and derives the offset
        /// and maximum temperature from brakesParameters.
        /// </summary>
        public override void Init()
        {
            foreach (var brake in brakesList)
            {
                brake.Init();
            }

            AutoRetarderMode = false;
            EngineBrake = false;
            emergencyBrakesOn = false;

            inclintionOffset = Mathf.Sin(brakesParameters.minSlopeToHeatinBrakes * Mathf.Deg2Rad);
            
            brakesOilTemperature = brakesParameters.atmosphereTemperature;

            float addedTemp = brakesParameters.tempCritical * 0.15f;

            brakesOilTempMax = brakesParameters.tempCritical + addedTemp;
        }

        public void SetBrakesTemp(float value)
        {
            brakesOilTemperature = value;
        }

        /// <summary>
        /// Outside test scenes, this is the only path that runs the brake calculation.
        /// </summary>
        public override void OnUpdate()
        {
            var avFWs = brakeApplied;

            foreach (var brake in brakesList)
            {
            }
            if (!isOnTestScene)
                UpdateBrakeCalc();
        }

        void Update()
        {
            if (isOnTestScene)
                UpdateBrakeCalc();
        }

        void UpdateBrakeCalc()
        {
            CalculateARC();
            CalculateBrakeApplied();
            CalculateBrakeOilTemperature();
            UpdateFronBrakes();

        }

        void UpdateFronBrakes()
        {
            // Front brakes engage on request or whenever the emergency brake is above its
            // threshold.
            fronBrakeActivated = FrontBrakesOn == true || emergencyBrakesOn == true;
            dumperDriveTrain.SetFrontBrakes(fronBrakeActivated);
        }

        #region Custom Methods
        /// <summary>
        /// Calculate the effectiveness percentage value based in the current oil temperature
        /// </summary>
        /// <returns>Effectiveness value</returns>
        public float GetEffectivenessPerTemperature()
        {
            // Step function of oil temperature: 1 up to tempNormal, 0.5 up to tempCritical, 0.25
            // up to tempSuperCritical, and 0 above that.
            if (brakesOilTemperature <= brakesParameters.tempNormal)
                return 1;

            if (brakesOilTemperature <= brakesParameters.tempCritical)
                return 0.5f;

            if (brakesOilTemperature <= brakesParameters.tempSuperCritical)
                return 0.25f;

            return 0;
        }

        public float GetBrakeEngineForce()
        {
            if (EngineBrake == false)
                return 0;

            return brakeEngineForce;
        }
        /// <summary>
        /// Active only with AutoRetarderMode on and RPM at or above minRPMForARC. The excess RPM is
        /// clamped to 0..maxDifRPMForARC, so with a minimum of 1500, a range of 500 and 1750 RPM
        /// the clamped value is 250. It is then passed to MathUtils.Scale with a target range of
        /// 0..0.8.
        /// </summary>
        private void CalculateARC()
        {
            var customRpm = dumperGearBox.GetCustomRPMs();
            
            if (AutoRetarderMode == true && customRpm >= brakesParameters.minRPMForARC)
            {
                float clampValue =
                    Mathf.Clamp(
                       customRpm - brakesParameters.minRPMForARC
                        , 0,
                        brakesParameters.maxDifRPMForARC);

                ARCValue = MathUtils.Scale(
                   clampValue,
                    0,
                    brakesParameters.maxDifRPMForARC,
                    0,
                    0.8f); //MAX BREAK FORCE
            }
            else
            {
                ARCValue = 0;
            }
        }

        /// <summary>
        /// The temperature changes by heatingValue minus coolingValue on each call, with no time
        /// step, so the rates are per update.
        /// </summary>
        private void CalculateBrakeOilTemperature()
        {
            pitchAngle = dumperDriveTrain.GetPichtInclination();

            var pitchAngleRadians = pitchAngle * Mathf.Deg2Rad;

            pitchAngleSin = Mathf.Sin(pitchAngleRadians);
            inclinationPercent = Mathf.Tan(pitchAngleRadians) * 100;

            // Heating is zero when no brake is applied or the normalized speed is zero.
            heatingValue = GetHeatingCoef() * GetLoadFactor() * GetInclinationFactor() * brakeApplied * dumperDriveTrain.GetNormalizedSpeed();

            // Cooling stops at or below atmospheric temperature and otherwise scales with gearbox
            // RPM relative to coolingRPMReference.
            if (brakesOilTemperature <= brakesParameters.atmosphereTemperature)
            {
                coolingValue = 0;
            }
            else
            {
                coolingValue = brakesParameters.brakeCoolingCoefficient * GetRPMCoolFactor();
            }

            brakesOilTemperature += heatingValue - coolingValue;
        }

        public float GetRPMCoolFactor()
        {
            return dumperGearBox.GetCustomRPMs() / brakesParameters.coolingRPMReference;
        }

        public float GetLoadFactor()
        {
            if (bucketManager)
            {
                
                return 1 + (bucketManager.LoadValueNormalized * brakesParameters.loadMultiplier);
            }

            return 1;
        }

        public float GetInclinationFactor()
        {
            // On a descent steeper than minSlopeToHeatinBrakes, the factor is 1. Otherwise it is
            // (1 + sin(pitch) - offset) times inclinationMultiplier; for example, pitch 0 with a
            // 5° threshold gives about 0.913 times the multiplier.
            if (pitchAngle < 0 && -pitchAngle > brakesParameters.minSlopeToHeatinBrakes)
            {
                return 1;
            }

            return (1 + (pitchAngleSin - inclintionOffset)) * brakesParameters.inclinationMultiplier;
        }

        public float GetHeatingCoef()
        {
            // A pedal input above 0.8 multiplies heating by the red-zone multiplier.
            if (brakePedalInput > 0.8)
            {
                return brakesParameters.brakeHeatingCoefficient * brakesParameters.brakeRedZonerMultiplier;
            }

            return brakesParameters.brakeHeatingCoefficient;
        }

        /// <summary>
        /// Calculate Wheel RPM relacion
        /// </summary>
        public float GetWheelRPM()
        {
            // Speed divided by circumference gives revolutions per second when the diameter is in
            // metres.
            var totalCircunference = suspension.GetFrontWheelDiameter() * Mathf.PI;
            var totalRPM = dumperDriveTrain.GetSpeedMeterPerSecond() / totalCircunference;

            return totalRPM;
        }

        private void CalculateBrakeApplied()
        {
            // The strongest of the auto retarder, the manual retarder and the pedal becomes the
            // demand.
            finalRetarder = Mathf.Max(ARCValue, manualRetarder);

            desireBrake = Mathf.Max(finalRetarder, brakePedalInput);

            Effectiveness = GetEffectivenessPerTemperature();

            // Demands up to 0.8 are scaled by brakeRetarderModifier, and demands above 0.8 pass
            // unscaled. For example, with a modifier of 0.5, a demand of 0.6 becomes 0.3.
            if (desireBrake <= 0.8f)
            {
                desireBrake *= brakesParameters.brakeRetarderModifier;
            }

            // A demand above 0.8 always brakes. A smaller one brakes only when the current speed
            // exceeds the curve value for the current slope.
            if (desireBrake > 0.8f 
                || dumperDriveTrain.GetCurrentSpeed()
                        > curveMinSpeedPerNInclinationToApplyBrakes.Evaluate(inclinationPercent / 100))
            {
                brakeApplied = desireBrake * Effectiveness;
            }
            else
            {
                brakeApplied = 0;
            }

            // The drivetrain receives the sum of the applied brake, the engine brake and the
            // emergency brake; the sum is not clamped.
            dumperDriveTrain.SetBrake(brakeApplied + GetBrakeEngineForce() + emergencyBrakeValue);
        }

        public void SetServiceBrake(float ratio)
        {
            // Inputs below 0.05 are treated as released.
            brakePedalInput = ratio < 0.05 ? 0 : ratio;
        }

        public void SetEmergencyBrake(float ratio)
        {
            // Ratios of 0.01 or less clear the emergency brake entirely.
            if(ratio > 0.01f)
            {
                emergencyBrakesOn = true;
                emergencyBrakeValue = ratio;
            }
            else
            {
                emergencyBrakesOn = false;
                emergencyBrakeValue = 0;
            }
        }

        public void SetRetarderBrake(float ratio)
        {
            // The manual retarder is mapped onto the same 0..0.8 range as the auto retarder.
            manualRetarder = MathUtils.Scale(ratio, 0, 1, 0, 0.8f);
        }

        public void SetParkingBrake(bool enabled)
        {
            ParkingBrake = enabled;
            dumperDriveTrain.SetHandBrake(enabled);
        }

        float GetBrakeOilTempNormalized()
        {
            return MathUtils.Scale(BrakeOilTemp, 0, brakesOilTempMax, 0, 1);
        }
        #endregion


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

        public int RetarderLevel()
        {
            return 0;
        }

        public int RetarderTorque()
        {
            return 0;
        }

        public void SetVehiclePhysics(VehiclePhysics.VehicleBase vehiclebase)
        {
            throw new NotImplementedException();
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
